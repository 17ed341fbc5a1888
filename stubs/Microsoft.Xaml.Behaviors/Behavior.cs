// Stub: stands in for Behavior<T> of the outside package Microsoft.Xaml.Behaviors.Wpf, which is
// not served here. Written from its one caller (003 UI/SizeChangedBehavior.cs: derives from
// Behavior<FrameworkElement>, registers a dependency property on itself, overrides OnAttached and
// OnDetaching, and uses AssociatedObject). Nothing in the repo attaches a behavior, so the
// attaching members of the package are left out.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// A piece of behaviour attached to one element of type T.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        /// <summary>
        /// The element this behavior is attached to, or null while detached.
        /// </summary>
        protected T AssociatedObject { get; private set; }

        /// <summary>
        /// Called after AssociatedObject is set: hook the element here.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called before AssociatedObject is cleared: unhook the element here.
        /// </summary>
        protected virtual void OnDetaching()
        {
        }
    }
}
