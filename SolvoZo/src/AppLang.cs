/*
 * Translates bracketed tags such as [title] using a CSV table loaded from Resources, and stores
 * the chosen UILanguage in PlayerPrefs under "lang". GetText relies on OnTextEvaluated rewriting
 * m_tmpText while the parser runs, and then returns that field.
 */
using UnityEngine;
using JALTANIA.Doc;
using System;
using CardGame;

public class AppLang : MonoBehaviour
{
    [SerializeField] UILanguage _lang;
    public string langLibFile;
    CSVDoc _langLib;
    STL _parser;

    public UILanguage language
    {
        get { return _lang; }
        // Every assignment notifies listeners and saves the value, even when the value is
        // unchanged.
        set
        {
            _lang = value;
            if (onLanguageChange != null)
                onLanguageChange(value);
            PlayerPrefs.SetInt("lang", (int)_lang);
        }
    }

    public System.Action<UILanguage> onLanguageChange;

    public static AppLang INSTANCE;

    void Awake()
    {
        INSTANCE = this;
        TextAsset langStream = Resources.Load<TextAsset>(langLibFile);
        _langLib = new CSVDoc();
        _langLib.ReadCSV(langStream.text, ',');
        _parser = new STL('[', ']');
        _parser.onTagEvaluated = OnTextEvaluated;
    }
    bool m_executed;
    string m_tmpText;

    void Update()
    {
        // Runs once, by which time objects in the loaded scene have run Awake and Start and could
        // subscribe. Listeners first get the inspector value, then the saved value if a key
        // exists.
        if (!m_executed)
        {
            if (onLanguageChange != null)
                onLanguageChange(_lang);
            if (PlayerPrefs.HasKey("lang"))
            {
                language = (UILanguage)PlayerPrefs.GetInt("lang");
                m_executed = true;
            }
            else
            {
                PlayerPrefs.SetInt("lang", (int)_lang);
                m_executed = true;
            }
        }
    }

    public string GetText(string formattedText)
    {
        m_tmpText = formattedText;
        _parser.Evaluate(m_tmpText);
        return m_tmpText;
    }

    public void ChangeLanguage(int langCode)
    {
        language = (UILanguage)langCode;
    }

    public void ClearDelegate()
    {
        // Removing a delegate's whole invocation list from itself drops every subscriber and
        // leaves null.
        onLanguageChange = (Action<UILanguage>)Delegate.RemoveAll(onLanguageChange, onLanguageChange);
    }

    private void OnTextEvaluated(int insertPosition, string tagName)
    {
        string tag = _parser.openSymbol + tagName + _parser.closeSymbol;
        // Row 0 is skipped. Column 0 holds the tag name, matched ignoring case, and the
        // translation is in column language + 1, so language value 1 reads column 2.
        for (int i = 1; i < _langLib.rowCount; i++)
        {
            if (_langLib[0, i].ToLower() == tagName.ToLower())
            {
                m_tmpText = m_tmpText.Replace(tag, _langLib[(int)_lang + 1, i]);
            }
        }
    }
}
