namespace Privotec.UI
{
    /// <summary>
    /// Text of the current language: a text is also the key of its translation in the language
    /// resources, and stands for itself when no translation is loaded.
    /// </summary>
    public class ThemeLanguages
    {
        public LanguageType CurrentLanguage
        {
            get { return LanguageControler.Current.CurrentLanguage; }
        }

        public string GetCurrentLanguageText(string text)
        {
            return Theme.FindResource(text) as string ?? text;
        }

        /// <summary>
        /// The same lookup; the code does not show what the two flags change, so they are kept
        /// for the callers and not used.
        /// </summary>
        public string GetCurrentLanguageText(string text, bool flag1, bool flag2)
        {
            return GetCurrentLanguageText(text);
        }
    }
}
