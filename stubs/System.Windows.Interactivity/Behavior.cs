// Stand-in for System.Windows.Interactivity.Behavior<T>, the base of the program's
// TableViewBestFitBehavior (on a GridControl) and HelpBehavior (on a Window).
using System;
using System.Windows;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A piece of behaviour attached to one object. Attach stores the object and calls OnAttached;
    /// Detach calls OnDetaching and forgets it.
    /// </summary>
    public abstract class Behavior : DependencyObject
    {
        private readonly Type _associatedType;
        private DependencyObject _associatedObject;

        protected Behavior(Type associatedType)
        {
            _associatedType = associatedType;
        }

        protected DependencyObject AssociatedObjectCore => _associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, _associatedObject))
            {
                return;
            }
            if (_associatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to another object.");
            }
            if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException("The behavior cannot be attached to a " + dependencyObject.GetType().Name + ".");
            }
            _associatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            if (_associatedObject == null)
            {
                return;
            }
            OnDetaching();
            _associatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    /// <summary>A behaviour for objects of type T.</summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior()
            : base(typeof(T))
        {
        }

        protected T AssociatedObject => (T)AssociatedObjectCore;
    }
}
