/*
 * The language choice of the landing page, as the settings panel offers it: the English and Indonesian
 * toggles set LanguageManager.Locale, and every MultiLanguage text follows.
 */
using SolvoZo.Enums;
using SolvoZo.UI;
using UnityEngine;
using UnityEngine.UI;

namespace NewCardGame.Scene
{
    public class LanguageDialog : MonoBehaviour
    {
        public Toggle EnButton;
        public Toggle IdButton;
        public Button CloseButton;

        private void Awake()
        {
            EnButton.onValueChanged.AddListener(value => { if (value) LanguageManager.Locale = Locale.En; });
            IdButton.onValueChanged.AddListener(value => { if (value) LanguageManager.Locale = Locale.Id; });
            CloseButton.onClick.AddListener(() => gameObject.SetActive(false));
        }

        public void Show()
        {
            gameObject.SetActive(true);
            EnButton.isOn = LanguageManager.Locale == Locale.En;
            IdButton.isOn = LanguageManager.Locale == Locale.Id;
        }
    }
}
