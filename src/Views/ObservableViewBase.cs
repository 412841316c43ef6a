/*
 * Gives WPF user controls INotifyPropertyChanged support by forwarding all notification work to a
 * PropertyChangeNotifier created for this instance. Derived views set values through the
 * SetProperty overloads and declare computed-property links with PropertyChangeDependsOn.
 * Dependency-property callbacks can also be turned into PropertyChanged events by name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Views
{
    public abstract class ObservableViewBase : UserControl, IDependencyNotifier, INotifyPropertyChanged, IEventSenderOverride
    {
        private readonly PropertyChangeNotifier _notifier;

        private object _eventSenderOverride;

        protected ObservableViewBase()
        {
            // The notifier is handed this instance and then initialized once, so any subclass can
            // rely on dependencies being set up by the time its own constructor body runs.
            _notifier = new PropertyChangeNotifier(this);
            _notifier.InitializeDependencies();
            // WPF elements default to en-US for binding formatting, so this setting makes dates
            // and numbers format in the user's current culture.
            Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
        }

        /// <summary>
        /// Only stores the object; nothing in this class reads it.
        /// </summary>
        public object EventSenderOverride
        {
            get { return _eventSenderOverride; }
            set { _eventSenderOverride = value; }
        }

        /// <summary>
        /// Empty by default. Overrides can add entries to the tree, for example by calling
        /// PropertyChangeDependsOn.
        /// </summary>
        public virtual void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> tree)
        {
        }

        public void PropertyChangeDependsOn<TDependentProperty, PropertyT>(PropertyDependencyTree<string, string> tree,
            Expression<Func<TDependentProperty>> dependentProperty, Expression<Func<PropertyT>> property)
        {
            _notifier.RegisterDependency<TDependentProperty, PropertyT>(tree, dependentProperty, property);
        }

        /// <summary>
        /// Returns the notifier's result unchanged. The field is passed by reference so that the
        /// notifier can write it directly.
        /// </summary>
        public bool SetProperty<T>(ref T field, T value, string propertyName)
        {
            return _notifier.SetProperty(ref field, value, propertyName);
        }

        public bool SetProperty<PropertyT, AnonymousT>(ref PropertyT field, PropertyT value, Func<string> nameSelector, AnonymousT anonymous)
        {
            return _notifier.SetProperty(ref field, value, nameSelector, anonymous);
        }

        /// <summary>
        /// Used for values that are not kept in a field, such as values stored on another object,
        /// which are read and written through the delegates.
        /// </summary>
        public bool SetProperty<T>(Func<T> getter, Action<T> setter, T value, string propertyName)
        {
            return _notifier.SetProperty(getter, setter, value, propertyName);
        }

        public bool SetProperty<PropertyT, AnonymousT>(Func<PropertyT> getter, Action<PropertyT> setter, PropertyT value,
            Func<string> nameSelector, AnonymousT anonymous)
        {
            return _notifier.SetProperty(getter, setter, value, nameSelector, anonymous);
        }

        public void RaisePropertyChanged<AnonymousT>(Func<string> nameSelector, AnonymousT anonymous)
        {
            _notifier.NotifyChanged(nameSelector, anonymous);
        }

        public void RaisePropertyChanged(string propertyName)
        {
            _notifier.NotifyChanged(propertyName);
        }

        public string Get<PropertyT>(Expression<Func<PropertyT>> property)
        {
            return _notifier.GetPropertyName(property);
        }

        /// <summary>
        /// Handlers are stored in the notifier, not in a field of this class, so they are raised
        /// only through the notifier.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _notifier.SubscribeChanged(value); }
            remove { _notifier.UnsubscribeChanged(value); }
        }

        /// <summary>
        /// Meant as a dependency-property change callback. d must be an ObservableViewBase or the
        /// cast throws. For example, a property registered as "Trade" raises
        /// PropertyChanged("Trade").
        /// </summary>
        protected static void OnTradeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ObservableViewBase)d).RaisePropertyChanged(e.Property.Name);
        }
    }
}
