// Stub: the XAML namespace of the outside package Microsoft.Xaml.Behaviors.Wpf, which is not
// served here, mapped to the stand-in namespace so that XAML written against that package
// resolves to this assembly.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/xaml/behaviors", "b")]
