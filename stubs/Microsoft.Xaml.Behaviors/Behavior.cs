// Stub: stands in for Behavior<T> of the outside package Microsoft.Xaml.Behaviors.Wpf, which is
// not served here. Written from its one caller (003 UI/SizeChangedBehavior.cs: derives from
// Behavior<FrameworkElement>, registers a dependency property on itself, overrides OnAttached and
// OnDetaching, and uses AssociatedObject). No XAML of the repo attaches behaviors, so the only
// way in is Attach/Detach from code.
using System;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// A piece of behaviour attached to one element of type T. Attach sets AssociatedObject and
    /// calls OnAttached; Detach calls OnDetaching and then clears AssociatedObject.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        /// <summary>
        /// The element this behavior is attached to, or null while detached.
        /// </summary>
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, AssociatedObject))
            {
                return;
            }
            if (AssociatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to another element.");
            }
            if (dependencyObject is not T element)
            {
                throw new InvalidOperationException($"{GetType().Name} attaches only to {typeof(T).Name}.");
            }
            AssociatedObject = element;
            OnAttached();
        }

        public void Detach()
        {
            if (AssociatedObject == null)
            {
                return;
            }
            OnDetaching();
            AssociatedObject = null;
        }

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
