/*
 * Handles the screen shown after a dropped connection. One button reconnects and logs back in with
 * the saved credentials, another opens the exit dialog, and GoToLoginScreen returns to the landing
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CardGame;
using CardGame.UI;
using SolvoZo.Network;
using SolvoZo.Locale.Messages;

namespace NewCardGame.Scene {
    public class ReconnectPage : MonoBehaviour
    {
        public GameObject ExitDialog;
        public Button ExitButton;
        public Button ReconnectButton;

        public void GoToLoginScreen() {
            // The saved credentials move into Username and Password before being cleared, so
            // Reconnect, which reads the saved ones, has none after this runs.
            NetworkManager.Username = NetworkManager.SavedUsername;
            NetworkManager.Password = NetworkManager.SavedPassword;
            NetworkManager.SavedUsername = null;
            NetworkManager.SavedPassword = null;
            SceneManager.LoadScene("Main_Landing");
        }

        private void Awake() {
            ExitButton.onClick.AddListener(() => {
                ExitDialog.SetActive(true);
            });

            ReconnectButton.onClick.AddListener(Reconnect);
        }

        private void Reconnect() {
            LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
            // The login handler is registered before Connect so that it is in place when the
            // connection event fires. It logs in with the saved credentials, not the current ones.
            NetworkCallback.OnConnectionToServer.AddListener(() => {
                Debug.LogWarning(NetworkManager.SavedUsername + "--" + NetworkManager.Username);
                NetworkManager.Login(NetworkManager.SavedUsername, NetworkManager.SavedPassword);
            });
            NetworkManager.Connect();
        }
    }
}
