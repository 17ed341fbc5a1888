using System.Windows;

namespace Privotec.UI
{
    /// <summary>
    /// Holds the current language and the dictionary of its texts, merged into the application
    /// resources so that text keys resolve to the current language.
    /// </summary>
    public class LanguageControler
    {
        protected static LanguageControler _current;

        public static LanguageControler Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new LanguageControler();
                }
                return _current;
            }
        }

        public LanguageType CurrentLanguage { get; protected set; }

        public string CurrentLanguageID { get; protected set; } = LanguageType.zh_CN.ToString().ToLower();

        public ResourceDictionary LangResourceDic { get; } = new ResourceDictionary();

        /// <summary>
        /// Sets the language and makes sure its dictionary is in the application resources.
        /// </summary>
        public virtual void SetLanguage(LanguageType lang_id)
        {
            CurrentLanguage = lang_id;
            CurrentLanguageID = lang_id.ToString().ToLower();
            var resources = Application.Current?.Resources;
            if (resources != null && !resources.MergedDictionaries.Contains(LangResourceDic))
            {
                resources.MergedDictionaries.Add(LangResourceDic);
            }
        }
    }
}
