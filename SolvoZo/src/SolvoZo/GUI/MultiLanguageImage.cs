/*
 * Shows one image per locale: Images is indexed by the Locale enum's integer values. On enable and
 * on every language change, only the entry for the current locale is active.
 */
using System;
using SolvoZo.UI;
using UnityEngine;

namespace SolvoZo.Gui
{
    using Enums;
    public class MultiLanguageImage : MonoBehaviour
    {
        public GameObject[] Images;

        private void Awake()
        {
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
            for(var i = 0; i < Enum.GetValues(typeof(Enums.Locale)).Length; i++)
            {
                Images[i].SetActive(i == (int)locale);
            }
        }
    }
}
