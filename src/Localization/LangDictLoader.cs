/*
 * Init parses the file into a new key-to-text map and passes it to Lang, which keeps that map, so
 * Destruct can unload the asset right after.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using App.Data.Settings;

namespace App.Localization
{
    /// <summary>
    /// Loads the dictionary of the chosen language from Resources "Localization/&lt;language&gt;"
    /// (AppSettings.GetLanguage): &lt;dictionary&gt;&lt;string key="Settings"&gt;...&lt;/string&gt;&lt;/dictionary&gt;.
    /// </summary>
    public static class LangDictLoader
    {
        static TextAsset _textAsset = null;
        static bool _isLoad = false;

        public static void Init()
        {
            // This is reset first, so a parse that throws leaves IsLoad false.
            _isLoad = false;
            _textAsset = Resources.Load("Localization/" + AppSettings.GetLanguage()) as TextAsset;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(_textAsset.text);
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (XmlElement element in doc.DocumentElement.SelectNodes("string"))
            {
                // The indexer overwrites, so a repeated key keeps its last text instead of
                // throwing.
                dict[element.GetAttribute("key")] = element.InnerText;
            }

            Lang.SetDictionary(dict);
            _isLoad = true;
        }

        public static bool IsLoad()
        {
            return _isLoad;
        }

        public static void Destruct()
        {
            Resources.UnloadAsset(_textAsset);
            _textAsset = null;
        }
    }
}
