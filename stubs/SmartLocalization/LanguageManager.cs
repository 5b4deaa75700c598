// Stand-in for Smart Localization (SmartLocalization.LanguageManager): the texts of one language by key, read from the
// game's language file Resources/Localization/<code>.txt (one KEY=text per line); English until another is chosen.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager _instance;
        Dictionary<string, string> _texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (_instance == null) { _instance = new LanguageManager(); _instance.ChangeLanguage("en"); }
                return _instance;
            }
        }

        public void ChangeLanguage(string languageCode)
        {
            var file = Resources.Load<TextAsset>("Localization/" + languageCode);
            if (file == null) { Debug.LogError("LanguageManager: no language file for '" + languageCode + "'"); return; }
            _texts = new Dictionary<string, string>();
            foreach (var line in file.text.Split('\n'))
            {
                int i = line.IndexOf('=');
                if (i > 0) _texts[line.Substring(0, i).Trim()] = line.Substring(i + 1).TrimEnd('\r');
            }
        }

        public string GetTextValue(string key) => key != null && _texts.TryGetValue(key, out var text) ? text : null;
    }
}
