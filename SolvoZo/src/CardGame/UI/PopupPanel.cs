/*
 * Modal message box: Show fills the title and message, activates the panel and plays the pop-up
 * sound, and the close button hides it again. Only the first instance to run Start becomes
 * Instance.
 */
using SolvoZo.UI;
using UnityEngine;
using UnityEngine.UI;

namespace CardGame.UI
{
    public class PopupPanel : MonoBehaviour
    {
        public Button CloseButton;
        public Text TitleText;
        public Text MessageText;
        public static PopupPanel Instance { get; private set; }

        private void Start()
        {
            if (Instance == null)
            {
                Instance = this;
            }

            CloseButton.onClick.AddListener(Hide);
            gameObject.SetActive(false);
        }

        public void Show(string title, string message)
        {
            TitleText.text = title;
            MessageText.text = message;

            gameObject.SetActive(true);
            AudioEffects.Instance.PlayPopUp();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
