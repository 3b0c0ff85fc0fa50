/*
 * Keeps a Text component's content in step with the language by reading Res.Get for ResouceType on
 * enable and on each language change; the locale argument itself isn't passed on.
 */
using SolvoZo.UI;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoZo.GUI
{
    using Locale.Messages;

    [RequireComponent(typeof(Text))]
    public class MultiLanguageText : MonoBehaviour
    {
        public ResType ResouceType;
        
        private Text _text;

        private void Awake()
        {
            _text = GetComponent<Text>();
            LanguageManager.OnLanguageChanged += OnLanguageChanged;
        }

        private void OnDestroy()
        {
            LanguageManager.OnLanguageChanged -= OnLanguageChanged;
        }

        private void OnEnable()
        {
            OnLanguageChanged(LanguageManager.Locale);
        }

        private void OnLanguageChanged(Enums.Locale locale)
        {
            _text.text = Locale.Messages.Res.Get(ResouceType);
        }
    }
}
