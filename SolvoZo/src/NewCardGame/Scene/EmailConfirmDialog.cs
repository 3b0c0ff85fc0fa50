/*
 * Email confirmation popup that starts hidden. Either button hides it and raises
 * OnEmailConfirmClosed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace NewCardGame.Scene
{
    public class EmailConfirmDialog : MonoBehaviour
    {
        public Action OnEmailConfirmClosed;
        public Button OkButton;
        public Button CloseButton;

        private void Awake()
        {
            OkButton.onClick.AddListener(Hide);
            CloseButton.onClick.AddListener(Hide);
            // Hides directly instead of calling Hide, so no close event fires at startup.
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            // Raised on every Hide call, even when the dialog is already hidden.
            OnEmailConfirmClosed?.Invoke();
        }
    }
}
