/*
 * Two components swap UI content when the language changes. UISpriteLangChanger picks a sprite by
 * the language's enum value, and UITextLangTranslator translates the text its Text held at Awake.
 * Each subscribes to AppLang.INSTANCE in Start and unsubscribes in OnDestroy.
 */
using CardGame.UI;

using UnityEngine;
using UnityEngine.UI;

namespace CardGame.UI {
	public class UISpriteLangChanger : MonoBehaviour {
		public Sprite[] spriteList;

		Image m_thisImage;

		void Start () {
			m_thisImage = GetComponent<Image>();
			AppLang.INSTANCE.onLanguageChange += OnLangChanged;
		}

		void OnDestroy () {
			AppLang.INSTANCE.onLanguageChange -= OnLangChanged;
		}

		void OnLangChanged(UILanguage lang) {
			// spriteList must be ordered by the UILanguage numeric values.
			m_thisImage.sprite = spriteList[(int)lang];
		}
	}

	/// <summary>
	/// UI text language translator.
	/// Must be attached to UI object that has extends Text component.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class UITextLangTranslator : MonoBehaviour {
		/// <summary>
		/// The original text stays the lookup key, so each change translates from it rather than
		/// from an earlier translation.
		/// </summary>
		string m_capturedText;
		Text m_uitext;
		System.Action<UILanguage> m_onLangChanged;

		void Awake () {
			m_uitext =  GetComponent<Text>();
			m_capturedText = m_uitext.text;
		}

		void Start () {
			AppLang.INSTANCE.onLanguageChange += m_onLangChanged = (UILanguage lang) => 
			{
				m_uitext.text = AppLang.INSTANCE.GetText(m_capturedText);
			};
		}

		void OnDestroy () {
			AppLang.INSTANCE.onLanguageChange -= m_onLangChanged;
		}
	}
}
