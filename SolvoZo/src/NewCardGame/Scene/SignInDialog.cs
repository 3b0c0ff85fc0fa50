/*
 * The sign-in form of the landing page: it logs in with the name and password typed, and tells the
 * page when the login is good. A refused login shows the server's error (BaseMessage) and the form stays.
 */
using System;
using CardGame.UI;
using SolvoZo.Locale.Messages;
using SolvoZo.Network;
using UnityEngine;
using UnityEngine.UI;

namespace NewCardGame.Scene
{
    public class SignInDialog : MonoBehaviour
    {
        public Action OnSignInComplete;
        public InputField Username;
        public InputField Password;
        public Button OkButton;
        public Button CloseButton;

        private void Awake()
        {
            OkButton.onClick.AddListener(SignIn);
            CloseButton.onClick.AddListener(Hide);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void SignIn()
        {
            LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
            NetworkCallback.OnLogin = msg =>
            {
                NetworkCallback.OnLogin = null;
                if (msg.IsError)
                    return;

                Hide();
                OnSignInComplete?.Invoke();
            };
            NetworkManager.Login(Username.text.Trim(), Password.text);
        }
    }
}
