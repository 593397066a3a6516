/*
 * Picks and switches the interface language through SmartLocalization's LanguageManager and shows
 * a short code for the current language on a label. The language list is read in Awake and the
 * chosen code is stored in GameManager.Stats so the save system keeps it. SetDefaultLanguage maps
 * the system language to a code, and SwitchLanguage steps through the supported codes in a loop
 * and saves the choice.
 */
using UnityEngine;
using SmartLocalization;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;

public class Language : MonoBehaviour {

    public static Language Instance;

    [SerializeField]
    private Text langIndicator;

    /// <summary>
    /// Index into languages; FindIndex sets it to -1 when a code is not in the list, and
    /// SwitchLanguage then moves to index 0.
    /// </summary>
    private int currentLang;

    private List<string> languages = new List<string>();

   
    private void Awake()
    {
        Instance = this;
        languages = LanguageManager.Instance.GetSupportedLanguages().Select(i => i.languageCode).ToList();
    }

    void Start()
    {
        // Runs in Start, after every Awake, so GameManager.Instance is already set.
        LanguageManager.Instance.gameObject.transform.SetParent(GameManager.Instance.transform);
    }

    public void SetDefaultLanguage()
    {
        string langCode = getLanguageName(Application.systemLanguage.ToString());
        SetLanguage(langCode);
    }

    /// <summary>
    /// Russian, Ukrainian and Belarusian give "ru", German and Dutch "de", French "fr", and any
    /// other language "en-US".
    /// </summary>
    private string getLanguageName(string str)
    {
        switch (str)
        {
            case "Russian":
            case "Ukrainian":
            case "Belarusian":
                return "ru";

            case "German":
            case "Dutch":
                return "de";

            case "French":
                return "fr";

            default:
                return "en-US";
        }
    }

    public void SwitchLanguage()
    {
        // With three languages the index goes 0, 1, 2 and then back to 0.
        if (currentLang < languages.Count - 1)
        {
            SetLanguage(languages[++currentLang]);
        }
        else
        {
            currentLang=0;
            SetLanguage(languages[currentLang]);
        }
        updateUI();
        SaveLoadManager.Instance.Save();
    }

    public void SetLanguage(string langCode)
    {
        LanguageManager.Instance.ChangeLanguage(langCode);
        GameManager.Stats.LanguageCode = langCode;
        currentLang = languages.FindIndex((i) => { return langCode == i; });
        updateUI();
    }

    private void updateUI()
    {
        langIndicator.text = getCorrectCode(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
    }

    /// <summary>
    /// Turns a culture code into the label text; any code without a case shows "No".
    /// </summary>
    private string getCorrectCode(string code)
    {
        switch (code)
        {
            case "ru":
                return "Ru";

            case "en-US":
                return "En";

            case "de":
                return "De";

            case "fr":
                return "Fr";
            default:
                return "No";
        }
    }
}
