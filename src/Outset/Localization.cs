using System;
using System.Collections.Generic;
using UnityEngine;

namespace Outset
{
    /// <summary>
    /// Texts by key in the chosen language, read from the LocalizationText table. The language is
    /// one of the table's columns (content_en ...), in the order of CurlanguageS; its index is
    /// kept in PlayerPrefs "ChangeLanguage" (written by SettingPage). A key with no text in the
    /// language answers the key itself.
    /// </summary>
    public class Localization : FrameWork.Singleton<Localization>
    {
        public const string defaultKey = "";

        private const string TableName = "LocalizationText";
        private static readonly string[] LanguageColumns =
        {
            "content_en", "content_ch_s", "content_ch_t", "content_fr", "content_de",
            "content_jp", "content_es", "content_pt", "content_be"
        };

        public CurlanguageS _curl;

        /// <summary>
        /// Called after ChangeLanguage has switched the texts.
        /// </summary>
        public event Action ChangeLanguageCallBack;

        private Dictionary<string, LocalizationText> _rows;

        private void Awake()
        {
            _curl = (CurlanguageS)PlayerPrefs.GetInt("ChangeLanguage", 0);
        }

        public int Language_int
        {
            get { return (int)_curl; }
            set { _curl = (CurlanguageS)value; }
        }

        /// <summary>
        /// The column name of the current language, e.g. "content_en".
        /// </summary>
        public string CurLanguage
        {
            get { return LanguageColumns[(int)_curl]; }
        }

        public string GetText(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            LocalizationText row;
            if (LoadRows() && _rows.TryGetValue(key, out row))
            {
                string text = row.GetContent(CurLanguage);
                if (text != null)
                {
                    return text;
                }
            }
            return key;
        }

        /// <summary>
        /// Switches to the language of the given column, refreshes the shown labels and tells the
        /// listeners. An unknown column changes nothing.
        /// </summary>
        public void ChangeLanguage(string language)
        {
            int index = Array.IndexOf(LanguageColumns, language);
            if (index < 0)
            {
                return;
            }
            _curl = (CurlanguageS)index;
            FrameWork.Singleton<PageManager>.Instance.ChangeLanguageRefreshLabel();
            if (ChangeLanguageCallBack != null)
            {
                ChangeLanguageCallBack();
            }
        }

        /// <summary>
        /// Every key with its text in the given language column; null before the table is loaded.
        /// </summary>
        public Dictionary<string, string> GetLanguagesInfo(string language)
        {
            if (!LoadRows())
            {
                return null;
            }
            Dictionary<string, string> info = new Dictionary<string, string>();
            foreach (KeyValuePair<string, LocalizationText> pair in _rows)
            {
                info[pair.Key] = pair.Value.GetContent(language) ?? pair.Key;
            }
            return info;
        }

        /// <summary>
        /// Indexes the table's rows by key once the game data is loaded; false until then.
        /// </summary>
        private bool LoadRows()
        {
            if (_rows != null)
            {
                return true;
            }
            if (!DBListManager.GameDataObjct.ContainsKey(TableName))
            {
                return false;
            }
            _rows = new Dictionary<string, LocalizationText>();
            List<LocalizationText> list = DAO<LocalizationText>.GetAllInfos(TableName);
            if (list != null)
            {
                foreach (LocalizationText row in list)
                {
                    _rows[row.key] = row;
                }
            }
            return true;
        }
    }
}
