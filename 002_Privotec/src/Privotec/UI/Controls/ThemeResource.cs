using System;
using System.Windows;
using System.Windows.Markup;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// XAML markup that gives the theme resource of a key as a dynamic reference, in the forms
    /// {ThemeResource key} and &lt;ThemeResource Key="key"/&gt;.
    /// </summary>
    [MarkupExtensionReturnType(typeof(object))]
    public class ThemeResource : MarkupExtension
    {
        public ThemeResource()
        {
        }

        public ThemeResource(string key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new DynamicResourceExtension(Key).ProvideValue(serviceProvider);
        }
    }
}
