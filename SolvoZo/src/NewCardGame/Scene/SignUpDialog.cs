/*
 * The sign-up form of the landing page: name, password twice and e-mail go to the server, which checks
 * them; once the account is made the page logs in with it (NetworkManager keeps the name and password).
 */
using System;
using CardGame.UI;
using SolvoZo.Locale.Messages;
using SolvoZo.Network;
using UnityEngine;
using UnityEngine.UI;

namespace NewCardGame.Scene
{
    public class SignUpDialog : MonoBehaviour
    {
        public Action OnSignUpComplete;
        public InputField Username;
        public InputField Password;
        public InputField ConfirmPassword;
        public InputField Email;
        public Button OkButton;
        public Button CloseButton;

        private void Awake()
        {
            OkButton.onClick.AddListener(SignUp);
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

        private void SignUp()
        {
            LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
            NetworkCallback.OnSignUp = msg =>
            {
                NetworkCallback.OnSignUp = null;
                if (msg.IsError)
                    return;

                Hide();
                OnSignUpComplete?.Invoke();
            };
            NetworkManager.SignUp(Username.text.Trim(), Password.text, ConfirmPassword.text, Email.text.Trim());
        }
    }
}
