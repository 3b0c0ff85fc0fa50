/*
 * Plays the shared button sound on each click of the Button on this object. AudioEffects.Instance
 * is read at click time, not in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolvoZo.UI
{
    [RequireComponent(typeof(Button))]
    public class ButtonSoundEffect : MonoBehaviour
    {
        private Button _button;

        private void Awake()
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(() =>
            {
                AudioEffects.Instance.PlayButton();
            });
        }
    }
}
