/*
 * Single loading overlay that shows a message and hides itself whenever a scene finishes loading.
 * The first instance keeps the static slot, and any later copy destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace CardGame.UI
{
    public class LoadingPanel : MonoBehaviour
    {
        private static LoadingPanel _instance;
        public static LoadingPanel Instance
        {
            get { return _instance; }
        }
        public Text UiText;

        private void Awake()
        {
            if (_instance != null)
            {
                if (_instance != this)
                {
                    Destroy(gameObject);
                }
                return;
            }
            else
            {
                _instance = this;
                // Only the first instance subscribes, so each scene load triggers one hide.
                SceneManager.sceneLoaded += (scene, mode) => {
                    HidePanel();
                };
            }
            gameObject.SetActive(false);
        }

        public void ShowPanel(string message)
        {
            // An already visible panel keeps its current message.
            if (gameObject.activeInHierarchy)
                return;
            UiText.text = message;
            gameObject.SetActive(true);
        }

        public void HidePanel()
        {
            if (!gameObject.activeInHierarchy)
                return;

            gameObject.SetActive(false);
        }
    }

}
