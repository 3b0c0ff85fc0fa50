/*
 * A button that stays on or off, as the gender choice of the profile settings uses it: IsOn shows the
 * "on" look or the "off" look.
 */
using UnityEngine;

namespace NewCardGame.UI
{
    public class ToggleButton : MonoBehaviour
    {
        public GameObject On;
        public GameObject Off;

        private bool _isOn;

        public bool IsOn
        {
            get { return _isOn; }
            set
            {
                _isOn = value;
                On.SetActive(value);
                Off.SetActive(!value);
            }
        }
    }
}
