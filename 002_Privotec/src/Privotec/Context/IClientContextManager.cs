using System.Windows;

namespace Privotec.Context
{
    /// <summary>
    /// A service slot of the context; nothing in this library implements it, so GetInterface returns null.
    /// </summary>
    public interface IClientContextManager : IPrivotecInterface
    {
        void OnUserActionPush(string action, UIElement element);
        T FindAncestor<T>(DependencyObject element) where T : DependencyObject;
    }
}
