/*
 * Base of a component that exists once: Instance makes it on first use, on a new object named after
 * the type that is kept across scene loads.
 */
using UnityEngine;

namespace SolvoZo.Helper
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    var obj = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(obj);
                    _instance = obj.AddComponent<T>();
                }
                return _instance;
            }
        }
    }
}
