using System.Windows.Documents;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// Binds a run's colour to a theme resource key.
    /// </summary>
    public static class RunExtension
    {
        public static void SetForegroundKey(this Run run, string key)
        {
            run.SetResourceReference(TextElement.ForegroundProperty, key);
        }
    }
}
