/*
 * Abstract INotifyPropertyChanged base that stores each PropertyChanged subscriber with the
 * dispatcher of the thread that subscribed. RaisePropertyChanged calls a subscriber directly when
 * that thread is current or no dispatcher was recorded, and queues it through BeginInvoke
 * otherwise. It then calls the OnPropertyChanged hook and raises every dependent name in a
 * dependency tree built once per concrete type. The SetProperty overloads assign and raise only
 * when the default equality comparer sees a change.
 */
using PortfolioManager.Util.PropertyChangedLinker;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Threading;
using System.Runtime.CompilerServices;

namespace PortfolioManager.Util.Binding
{
    /// <summary>Provides methods for notifying subscribers when a bindable data value is altered.</summary>
    /// <remarks>
    /// <para>
    /// In the setter method for the bindable property, use one of the SetProperty overloads so that
    /// <see cref="RaisePropertyChanged(string)"/> is called if the value has changed.
    /// </para>
    /// <para>
    /// Event handlers registered on another dispatcher thread are invoked asynchronously through that dispatcher.
    /// </para>
    /// </remarks>
    [Serializable]
    public abstract class BindableObject :
        ThreadTransitionBase,
        INotifyPropertyChanged,
        IEventSenderOverride
    {
        #region Fields

        /// <summary>
        /// Maps each anonymous type, such as the type of new { Name }, to the name its generator
        /// returned on first use; later calls with that type get the cached string and their
        /// generator is not run.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, string> TypeGuidCache = new ConcurrentDictionary<Type, string>();

        /// <summary>
        /// Shared by all instances of a concrete type, so the tree, including anything
        /// InitializePropertyDependencyTree adds, must depend on the type alone and never on
        /// instance state.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, IReadOnlyDictionary<string, IReadOnlyCollection<string>>> PropertyDependencyTreeCache =
            new ConcurrentDictionary<Type, IReadOnlyDictionary<string, IReadOnlyCollection<string>>>();

        private readonly IReadOnlyDictionary<string, IReadOnlyCollection<string>> _propertyDependencyTree;

        /// <summary>
        /// Keys are subscribed delegates and values are the subscribing thread's dispatcher, or
        /// null when that thread had none. Being a dictionary, it holds each delegate only once.
        /// </summary>
        private readonly ConcurrentDictionary<PropertyChangedEventHandler, Dispatcher> _propertyChangedEventHandlerData;

        private readonly PropertyChangedLinks _propertyChangedLinks;

        private object _eventSenderOverride;

        /// <summary>
        /// While true, nothing is notified, yet SetProperty still stores the value. Nothing is
        /// resent once the flag is cleared.
        /// </summary>
        private bool _suspendPropertyChangedEvents;

        #endregion Fields

        #region Constructors

        protected BindableObject()
        {
            // RaisePropertyChanged is the links' callback, so any name they report passes through
            // the same suspension, dispatch and dependency steps.
            _propertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);
            _propertyChangedEventHandlerData = new ConcurrentDictionary<PropertyChangedEventHandler, Dispatcher>();

            Type type = GetType();
            // The first instance of a type builds the tree. This calls the virtual
            // InitializePropertyDependencyTree from this base constructor, before the derived
            // constructor body runs, so an override must not rely on fields set there.
            _propertyDependencyTree = PropertyDependencyTreeCache.GetOrAdd(type, BuildPropertyDependencyTree);
        }

        #endregion Constructors

        #region Properties

        /// <summary>Gets the property changed linker.</summary>
        /// <remarks>
        /// <para>
        /// The property changed linker-object have this <see cref="BindableObject"/> as owner.
        /// </para>
        /// </remarks>
        protected PropertyChangedLinks GetPropertyChangedLinks()
        {
            return _propertyChangedLinks;
        }

        #endregion Properties

        #region Events

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Subscribing the same delegate twice keeps one entry, so it is called once per
                // raise, on the dispatcher recorded at the first subscription.
                _propertyChangedEventHandlerData.TryAdd(value, Dispatcher.FromThread(Thread.CurrentThread));
            }
            remove
            {
                _propertyChangedEventHandlerData.TryRemove(value, out _);
            }
        }

        #endregion Events

        #region Methods

        public object EventSenderOverride
        {
            get
            {
                return _eventSenderOverride;
            }
            set
            {
                _eventSenderOverride = value;
            }
        }

        public bool SuspendPropertyChangedEvents
        {
            get
            {
                return _suspendPropertyChangedEvents;
            }
            set
            {
                _suspendPropertyChangedEvents = value;
            }
        }

        public void RaisePropertyChanged(string propertyName)
        {
            if (SuspendPropertyChangedEvents)
            {
                return;
            }

            PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
            object sender = EventSenderOverride ?? this;

            foreach(KeyValuePair<PropertyChangedEventHandler, Dispatcher> entry in _propertyChangedEventHandlerData)
            {
                Dispatcher dispatcher;
                PropertyChangedEventHandler propertyChangedEventHandlerCopy = entry.Key;
                // Direct call when no dispatcher was recorded or the current thread owns it.
                // Otherwise the handler is queued at DataBind priority and may run after this
                // method and its dependent raises return.
                if (!ReferenceEquals(null, dispatcher = entry.Value) && !dispatcher.CheckAccess())
                {
                    dispatcher.BeginInvoke(propertyChangedEventHandlerCopy, DispatcherPriority.DataBind, sender, eventArgs);
                }
                else
                {
                    propertyChangedEventHandlerCopy(sender, eventArgs);
                }
            }


            OnPropertyChanged(propertyName);

            // Dependents are raised recursively after the property itself. For example, if
            // FullName is listed under FirstName, raising FirstName notifies FirstName, then
            // FullName, then FullName's dependents. The tree must stay acyclic or the recursion
            // never ends.
            if (!string.IsNullOrWhiteSpace(propertyName) &&
                _propertyDependencyTree.TryGetValue(propertyName, out IReadOnlyCollection<string> dependents))
            {
                foreach (string dependentPropertyName in dependents)
                    RaisePropertyChanged(dependentPropertyName);
            }
        }

        /// <summary>
        /// After the base class has run, every entry whose dispatcher is the calling thread's
        /// current dispatcher is switched to the dispatcher argument. TryUpdate changes an entry
        /// only if it still holds that dispatcher, and entries with a null dispatcher never match.
        /// </summary>
        protected override void OnTransitionFromThread(Dispatcher dispatcher,
            ConditionalWeakTable<IDispatcherBinding, object> propertyValues)
        {
            base.OnTransitionFromThread(dispatcher, propertyValues);

            Dispatcher newDispatcher = Dispatcher.CurrentDispatcher;
            foreach(KeyValuePair<PropertyChangedEventHandler, Dispatcher> entry in _propertyChangedEventHandlerData)
            {
                if(ReferenceEquals(entry.Value, newDispatcher))
                {
                    _propertyChangedEventHandlerData.TryUpdate(entry.Key, dispatcher, newDispatcher);
                }
            }
        }

        /// <summary>
        /// Runs once per concrete type, on its first instance, receiving the tree BindingHelper
        /// already built so overrides can add more dependencies.
        /// </summary>
        protected virtual void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> dependencyTree)
        {
        }

        public void PropertyChangeDependsOn<PropertyT, TPropertyItDependsOn>(PropertyDependencyTree<string, string> dependencyTree, Expression<Func<PropertyT>> property, Expression<Func<TPropertyItDependsOn>> propertyItDependsOn)
        {
            BindingHelper.RegisterDependency<PropertyT, TPropertyItDependsOn>(dependencyTree, property, propertyItDependsOn);
        }

        protected void RaisePropertyChanged<AnonymousT>(Func<string> propertyNameGenerator, AnonymousT anonymousTypeInstance)
        {
            string name = GetPropertyName<AnonymousT>(propertyNameGenerator, anonymousTypeInstance);
            RaisePropertyChanged(name);
        }

        /// <summary>
        /// Assigns before raising so handlers read the new value. Storing 5 over 5 returns false
        /// and raises nothing.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T newValue, string propertyName)
        {
            if(!EqualityComparer<T>.Default.Equals(field, newValue))
            {
                field = newValue;
                RaisePropertyChanged(propertyName);
                return true;
            }
            return false;
        }

        protected bool SetProperty<PropertyT, AnonymousT>(ref PropertyT field, PropertyT newValue, Func<string> propertyNameGenerator, AnonymousT anonymousTypeInstanceT)
        {
            string propertyName = GetPropertyName<AnonymousT>(propertyNameGenerator, anonymousTypeInstanceT);
            return SetProperty(ref field, newValue, propertyName);
        }

        protected bool SetProperty<PropertyT>(Func<PropertyT> getProperty, Action<PropertyT> setProperty, PropertyT propertyValue, string propertyName)
        {
            if (!EqualityComparer<PropertyT>.Default.Equals(getProperty(), propertyValue))
            {
                setProperty(propertyValue);
                RaisePropertyChanged(propertyName);
                return true;
            }
            return false;
        }

        protected bool SetProperty<PropertyT, AnonymousT>(Func<PropertyT> getProperty, Action<PropertyT> setProperty, PropertyT propertyValue, Func<string> propertyNameGenerator, AnonymousT anonymousTypeInstanceT)
        {
            string propertyName = GetPropertyName(propertyNameGenerator, anonymousTypeInstanceT);
            return SetProperty(getProperty, setProperty, propertyValue, propertyName);
        }

        protected static string GetPropertyName<PropertyT>(Expression<Func<PropertyT>> property)
        {
            return ReflectionExtensions.GetMemberName<PropertyT>(property);
        }

        /// <summary>
        /// Called after subscribers are invoked or queued and before dependents are raised, on the
        /// raising thread, and only while events are not suspended.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
        }

        /// <summary>
        /// Only the type of anonymousTypeInstance is used, never its value. The generator runs only
        /// on a cache miss, so for an already cached type the cached name wins over whatever the
        /// generator would return.
        /// </summary>
        private static string GetPropertyName<AnonymousT>(Func<string> fieldNameGenerator, AnonymousT anonymousTypeInstance)
        {
            return TypeGuidCache.GetOrAdd(typeof(AnonymousT), (Type objectType) =>
            {
                return fieldNameGenerator();
            });
        }

        private IReadOnlyDictionary<string, IReadOnlyCollection<string>> BuildPropertyDependencyTree(Type type)
        {
            PropertyDependencyTree<string, string> dependencyTree = BindingHelper.GetDependencies(type);
            InitializePropertyDependencyTree(dependencyTree);
            return dependencyTree;
        }

        #endregion Methods
    }
}
