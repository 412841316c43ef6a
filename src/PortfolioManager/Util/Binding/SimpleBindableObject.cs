/*
 * Implements INotifyPropertyChanged by handing the work to a PropertyChangeNotifier it creates
 * around itself. The SetProperty overloads, change raising, name lookup through Get, and the
 * PropertyChanged add and remove accessors all forward to that one notifier. The extra overloads
 * only turn a caller member name, an expression or a name generator into a string before
 * forwarding.
 */
using PortfolioManager.Util.PropertyChangedLinker;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace PortfolioManager.Util.Binding
{
    public class SimpleBindableObject :
        IDependencyNotifier,
        INotifyPropertyChanged,
        IEventSenderOverride
    {
        #region Fields

        private readonly PropertyChangeNotifier _propertyChangeNotifier;

        private readonly PropertyChangedLinks _propertyChangedLinks;

        private object _eventSenderOverride;

        #endregion Fields

        #region Constructors

        public SimpleBindableObject()
        {
            _propertyChangeNotifier = new PropertyChangeNotifier(this);
            _propertyChangeNotifier.InitializeDependencies();
            // Assigned after the notifier is created and InitializeDependencies has run, so
            // _propertyChangedLinks is still null during that call. Its callback is
            // RaisePropertyChanged(string).
            _propertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);
        }

        #endregion Constructors

        #region Properties

        protected PropertyChangedLinks GetPropertyChangedLinks()
        {
            return _propertyChangedLinks;
        }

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

        #endregion Properties

        #region Methods

        public virtual void InitializePropertyDependencyTree(
            PropertyDependencyTree<string, string> dependencyTree)
        {
        }

        public void PropertyChangeDependsOn<TDependentProperty, PropertyT>(
            PropertyDependencyTree<string, string> dependencyTree,
            Expression<Func<TDependentProperty>> sourceDependentProperty,
            Expression<Func<PropertyT>> targetDependentProperty)
        {
            _propertyChangeNotifier.
                RegisterDependency<TDependentProperty, PropertyT>(
                dependencyTree,
                sourceDependentProperty,
                targetDependentProperty);
        }

        /// <summary>
        /// With no name given, the compiler supplies the calling member, so a call from the setter
        /// of Name passes "Name".
        /// </summary>
        public bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return _propertyChangeNotifier.SetProperty<T>(
                ref field,
                value,
                propertyName);
        }

        public bool SetProperty<T>(ref T field, T value, Expression<Func<T>> propertyExpression)
        {
            // Get turns an expression such as () => Name into its member name, which then takes
            // the string path.
            return SetProperty<T>(ref field, value, Get(propertyExpression));
        }

        /// <summary>
        /// The generator gives the property name, e.g. () =&gt; Get(() =&gt; Name). Ranked below the
        /// expression form so that () =&gt; Name on a string property still means the expression.
        /// </summary>
        [OverloadResolutionPriority(-1)]
        public bool SetProperty<T>(ref T field, T value, Func<string> propertyNameGenerator)
        {
            // The generator runs on every call and its result is passed explicitly, so the
            // caller's member name is not used.
            return SetProperty<T>(ref field, value, propertyNameGenerator());
        }

        public bool SetProperty<PropertyT, AnonymousT>(ref PropertyT field,
            PropertyT value, Func<string> propertyNameGenerator, AnonymousT anonymousTypeInstance)
        {
            // The form the UI models use. The generator and the anonymous instance reach the
            // notifier unchanged.
            return _propertyChangeNotifier.SetProperty<PropertyT, AnonymousT>(
                ref field,
                value,
                propertyNameGenerator,
                anonymousTypeInstance);
        }

        public bool SetProperty<T>(Func<T> getProperty, Action<T> setProperty,
            T value, string propertyName)
        {
            // For values stored outside a field, read through getProperty and written through
            // setProperty.
            return _propertyChangeNotifier.SetProperty<T>(
                getProperty,
                setProperty,
                value,
                propertyName);
        }

        public bool SetProperty<PropertyT, AnonymousT>(Func<PropertyT> getProperty,
             Action<PropertyT> setProperty, PropertyT value,
             Func<string> propertyNameGenerator, AnonymousT anonymousTypeInstance)
        {
            return _propertyChangeNotifier.SetProperty<PropertyT, AnonymousT>(
                getProperty,
                setProperty,
                value,
                propertyNameGenerator,
                anonymousTypeInstance);
        }

        /// <summary>
        /// Raises a change without setting anything, for a value that changed elsewhere.
        /// </summary>
        public void RaisePropertyChanged<AnonymousT>(
            Func<string> propertyNameGenerator, AnonymousT anonymousTypeInstance)
        {
            _propertyChangeNotifier.NotifyChanged<AnonymousT>(
                propertyNameGenerator,
                anonymousTypeInstance);
        }

        public void RaisePropertyChanged(string propertyName)
        {
            _propertyChangeNotifier.NotifyChanged(propertyName);
        }

        public string Get<PropertyT>(Expression<Func<PropertyT>> propertyExpression)
        {
            // Name lookup used inside generators such as () => Get(() => TickerSymbols).
            return _propertyChangeNotifier.GetPropertyName<PropertyT>(propertyExpression);
        }

        /// <summary>
        /// No delegate is kept here; subscriptions live in the notifier, so every raise goes
        /// through it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChangeNotifier.SubscribeChanged(value);
            }
            remove
            {
                _propertyChangeNotifier.UnsubscribeChanged(value);
            }
        }

        #endregion Methods
    }
}
