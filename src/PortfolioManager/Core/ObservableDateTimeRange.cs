/*
 * Date range whose Start and End setters raise PropertyChanged, with all change-notification work
 * handed to a PropertyChangeNotifier created in each constructor. The SetProperty,
 * RaisePropertyChanged, dependency and name-lookup members are thin pass-throughs to that
 * notifier, and event subscriptions are held by it rather than by this class.
 */
using System;

namespace PortfolioManager.Core
{
    public class ObservableDateTimeRange : DateRange, IDependencyNotifier, System.ComponentModel.INotifyPropertyChanged, IEventSenderOverride
    {
        public ObservableDateTimeRange() : 
            base()
        {
            // The notifier is built and its dependencies initialized before the constructor
            // returns, so later setters and subscriptions find it in place.
            impl = new PropertyChangeNotifier(this);
            impl.InitializeDependencies();
        }

        public ObservableDateTimeRange(DateTime? beginDateTime, DateTime? endDateTime) :
            base(beginDateTime, endDateTime)
        {
            impl = new PropertyChangeNotifier(this);
            impl.InitializeDependencies();
        }

        public override DateTime? Start
        {
            get
            {
                return base.Start;
            }

            set
            {
                base.Start = value;
                // Raised after the base value is stored and on every set, even when the value is
                // unchanged; the anonymous object carries the new Start value alongside the name.
                RaisePropertyChanged(() => nameof(Start), new { Start });
            }
        }

        public override DateTime? End
        {
            get
            {
                return base.End;
            }

            set
            {
                base.End = value;
                RaisePropertyChanged(() => nameof(End), new { End });
            }
        }

        /// <summary>
        /// Copies only Start and End into a fresh instance; subscribers and EventSenderOverride are
        /// not carried over, so the clone starts with no listeners.
        /// </summary>
        public ObservableDateTimeRange Clone()
        {
            DateTime? beginDate = this.Start;
            return new ObservableDateTimeRange(beginDate, this.End);
        }

        public object EventSenderOverride
        {
            get
            {
                return this.eventSenderOverride;
            }

            set
            {
                this.eventSenderOverride = value;
            }
        }

        /// <summary>
        /// Empty hook for subclasses to register property dependencies; this class declares none.
        /// </summary>
        public virtual void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree)
        {

        }

        public void PropertyChangeDependsOn<TDependentProperty, PropertyT>(
            PropertyDependencyTree<string, string> propertyDependencyTree,
            System.Linq.Expressions.Expression<System.Func<TDependentProperty>> dependentProperty,
            System.Linq.Expressions.Expression<System.Func<PropertyT>> property)
        {
            impl.RegisterDependency<TDependentProperty, PropertyT>(propertyDependencyTree, dependentProperty, property);
        }

        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name when it is omitted,
        /// so a setter can call SetProperty(ref field, value) directly.
        /// </summary>
        public bool SetProperty<T>(ref T currentValue, T newValue, [System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            return impl.SetProperty<T>(ref currentValue, newValue, propertyName);
        }

        public bool SetProperty<PropertyT, AnonymousT>(
            ref PropertyT currentValue, PropertyT newValue,
            Func<string> getPropertyNameFunc, AnonymousT anonymousTypeObject)
        {
            return impl.SetProperty<PropertyT, AnonymousT>(ref currentValue, newValue, getPropertyNameFunc, anonymousTypeObject);
        }

        /// <summary>
        /// Overload for values not held in a field: the notifier reads and writes through the
        /// supplied getter and setter delegates.
        /// </summary>
        public bool SetProperty<T>(Func<T> getCurrentValue, Action<T> setCurrentValue, T newValue, [System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            return impl.SetProperty<T>(getCurrentValue, setCurrentValue, newValue, propertyName);
        }

        public bool SetProperty<PropertyT, AnonymousT>(Func<PropertyT> getCurrentValue, Action<PropertyT> setCurrentValue, PropertyT newValue,
            Func<string> getPropertyNameFunc, AnonymousT anonymousTypeObject)
        {
            return impl.SetProperty(getCurrentValue, setCurrentValue, newValue, getPropertyNameFunc, anonymousTypeObject);
        }

        public void RaisePropertyChanged<AnonymousT>(Func<string> getPropertyNameFunc, AnonymousT anonymousTypeObject)
        {
            impl.NotifyChanged(getPropertyNameFunc, anonymousTypeObject);
        }

        public void RaisePropertyChanged(string propertyName)
        {
            impl.NotifyChanged(propertyName);
        }

        /// <summary>
        /// Returns the property name the notifier resolves from the given expression.
        /// </summary>
        public string Get<PropertyT>(System.Linq.Expressions.Expression<System.Func<PropertyT>> propertyExpression)
        {
            return impl.GetPropertyName<PropertyT>(propertyExpression);
        }

        /// <summary>
        /// Add and remove forward to the notifier, so handlers are held in impl and not stored by
        /// this object.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                impl.SubscribeChanged(value);
            }

            remove
            {
                impl.UnsubscribeChanged(value);
            }
        }

        private readonly PropertyChangeNotifier impl;
        private object eventSenderOverride;
    }
}
