/*
 * Switches the UI language by rebuilding LangResourceDic from loose XAML files on disk and then
 * letting the base controller finish the change, while Current lazily makes this subclass the
 * shared instance.
 */
using System;
using System.IO;
using System.Windows;

namespace Privotec.UI
{
    using IO = System.IO;

    public class PrivotecLanguageControler : LanguageControler
    {
        /// <summary>
        /// Hides the base Current, so callers going through this type get a
        /// PrivotecLanguageControler stored in the shared _current field.
        /// </summary>
        public new static LanguageControler Current
        {
            get

            {
                if (_current == null)
                {
                    _current = new PrivotecLanguageControler();
                }
                return _current;
            }
        }

        public override void SetLanguage(LanguageType lang_id)
        {
            CurrentLanguage = lang_id;
            CurrentLanguageID = lang_id.ToString().ToLower();
            LangResourceDic.MergedDictionaries.Clear();
            // The folder is the lowercased enum name under BaseDirectory\Localizations, and a
            // missing folder leaves the dictionaries empty after the Clear.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Localizations", lang_id.ToString().ToLower());
            if (Directory.Exists(path))
            {
                DirectoryInfo dir = new DirectoryInfo(path);
                foreach (FileInfo f in dir.GetFiles("*.xaml"))
                {
                    var rd = new ResourceDictionary();
                    rd.Source = new Uri(f.FullName);
                    LangResourceDic.MergedDictionaries.Add(rd);
                }
            }
            base.SetLanguage(lang_id);
        }
    }
}
