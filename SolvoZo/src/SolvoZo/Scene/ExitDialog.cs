/*
 * Quit confirmation popup. OK quits the application, Cancel and Close hide it, and Awake hides it
 * so it starts closed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolvoZo.Scene
{
    public class ExitDialog : MonoBehaviour
    {
        public Button OkButton;
        public Button CancelButton;
        public Button CloseButton;

        private void Awake()
        {
            // Application.Quit does nothing in the editor.
            OkButton.onClick.AddListener(Application.Quit);
            CancelButton.onClick.AddListener(Hide);
            CloseButton.onClick.AddListener(Hide);
            Hide();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
