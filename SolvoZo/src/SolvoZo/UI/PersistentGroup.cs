/*
 * Keeps the first instance alive across scene loads; any later copy destroys its own GameObject,
 * so copies in later scenes don't duplicate the group.
 */
using UnityEngine;

namespace SolvoZo.UI 
{
    public class PersistentGroup : MonoBehaviour
    {
        private static PersistentGroup _instance = null;

        void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            else if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }
    }
}
