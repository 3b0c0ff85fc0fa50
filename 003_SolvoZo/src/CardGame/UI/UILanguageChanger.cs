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

		void OnLangChanged(UILanguage lang) {
			m_thisImage.sprite = spriteList[(int)lang];
		}
	}

	/// <summary>
	/// UI text language translator.
	/// Must be attached to UI object that has extends Text component.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class UITextLangTranslator : MonoBehaviour {
		string m_capturedText;
		Text m_uitext;

		void Awake () {
			m_uitext =  GetComponent<Text>();
			m_capturedText = m_uitext.text;
		}

		void Start () {
			AppLang.INSTANCE.onLanguageChange += (UILanguage lang) => 
			{
				m_uitext.text = AppLang.INSTANCE.GetText(m_capturedText);
			};
		}
	}
}
