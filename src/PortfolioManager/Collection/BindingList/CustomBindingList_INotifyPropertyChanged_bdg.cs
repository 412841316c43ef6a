/*
 * Forwards INotifyPropertyChanged support to the PropertyChangeNotifier created in the list's
 * constructor. Value setters, change notifications, name lookups from expressions and
 * PropertyChanged subscriptions all go through that notifier, so none of them work before that
 * constructor step has run.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace PortfolioManager.Collection.BindingList
{
    public sealed partial class CustomBindingList<T> : CustomBindingListBaseCollection<T>, IDelegateSubscriber
    {
        /// <summary>
        /// Registers IsSorted as dependent on SortMethodType in the given tree, since IsSorted has
        /// no setter and changes only through SortMethodType.
        /// </summary>
        public void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> tree)
        {
            this.PropertyChangeDependsOn(tree, () => this.IsSorted, () => this.SortMethodType);
        }
        public void PropertyChangeDependsOn<TDependentProperty, PropertyT>(PropertyDependencyTree<string, string> tree, Expression<Func<TDependentProperty>> dependentProperty, Expression<Func<PropertyT>> property)
        {
            _observableObject.RegisterDependency(tree, dependentProperty, property);
        }
        /// <summary>
        /// The SetProperty overloads take either a field by reference or a getter/setter pair, and
        /// either a fixed name or a name-producing delegate with extra data. The notifier decides
        /// whether the value changed and returns that result.
        /// </summary>
        public bool SetProperty<PropertyT>(ref PropertyT field, PropertyT value, string propNameExpression)
        {
            return _observableObject.SetProperty(ref field, value, propNameExpression);
        }
        public bool SetProperty<PropertyT, AnonymousT>(ref PropertyT field, PropertyT value, Func<string> propertyNameExpression, AnonymousT data)
        {
            return _observableObject.SetProperty(ref field, value, propertyNameExpression, data);
        }
        public bool SetProperty<PropertyT>(Func<PropertyT> getProperty, Action<PropertyT> setProperty, PropertyT value, string propNameExpression)
        {
            return _observableObject.SetProperty(getProperty, setProperty, value, propNameExpression);
        }
        public bool SetProperty<PropertyT, AnonymousT>(Func<PropertyT> getProperty, Action<PropertyT> setProperty, PropertyT value, Func<string> propertyNameExpression, AnonymousT data)
        {
            return _observableObject.SetProperty(getProperty, setProperty, value, propertyNameExpression, data);
        }
        public void RaisePropertyChanged<AnonymousT>(Func<string> propertyNameExpression, AnonymousT d)
        {
            _observableObject.NotifyChanged(propertyNameExpression, d);
        }
        public void RaisePropertyChanged(string prop)
        {
            _observableObject.NotifyChanged(prop);
        }
        public string Get<PropertyT>(Expression<Func<PropertyT>> expression)
        {
            return _observableObject.GetPropertyName(expression);
        }

        /// <summary>
        /// Subscriptions are stored by the notifier, not in a field of this class.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _observableObject.SubscribeChanged(value); }
            remove { _observableObject.UnsubscribeChanged(value); }
        }
    }
}
