// Replacement for the SmartLocalization package (namespace SmartLocalization): one key=value file
// per language in src/Resources/Localization, named by its language code. It lists the languages
// that have a file, switches between them and looks keys up.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
    }

    public class LanguageManager : MonoBehaviour
    {
        const string folder = "Localization";
        const string defaultCode = "en-US";
        internal static LanguageManager instance;
        Dictionary<string, string> texts = new Dictionary<string, string>();

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        /// <summary>Made on first use, with the default language loaded.</summary>
        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
                    instance.ChangeLanguage(defaultCode);
                }
                return instance;
            }
        }

        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            return Resources.LoadAll<TextAsset>(folder).Select(a => new SmartCultureInfo { languageCode = a.name }).ToList();
        }

        public void ChangeLanguage(string languageCode)
        {
            TextAsset file = Resources.Load<TextAsset>(folder + "/" + languageCode);
            if (file == null) return;
            texts = file.text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Contains("="))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
            CurrentlyLoadedCulture = new SmartCultureInfo { languageCode = languageCode };
        }

        /// <summary>Null for a key the language does not have.</summary>
        public string GetTextValue(string key)
        {
            string value;
            return texts.TryGetValue(key, out value) ? value : null;
        }
    }
}
