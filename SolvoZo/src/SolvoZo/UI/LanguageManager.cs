/*
 * The language of the screens. The choice is the one the older AppLang keeps: PlayerPrefs "lang" in
 * AppLang's UILanguage numbers (EN = 0, ID = 1, the reverse of Locale's order), Indonesian until one is
 * chosen. Setting it hands the choice to a running AppLang too, and tells the MultiLanguage widgets.
 */
using System;
using CardGame;
using UnityEngine;

namespace SolvoZo.UI
{
    using Enums;

    public static class LanguageManager
    {
        public static event Action<Locale> OnLanguageChanged;

        public static Locale Locale
        {
            get { return PlayerPrefs.GetInt("lang", (int)UILanguage.ID) == (int)UILanguage.EN ? Locale.En : Locale.Id; }
            set
            {
                var lang = value == Locale.En ? UILanguage.EN : UILanguage.ID;
                if (AppLang.INSTANCE != null)
                    AppLang.INSTANCE.language = lang;
                else
                    PlayerPrefs.SetInt("lang", (int)lang);

                OnLanguageChanged?.Invoke(value);
            }
        }

        public static class Language
        {
            public const Locale Indonesia = Locale.Id;
        }
    }
}
