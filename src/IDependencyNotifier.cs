/*
 * Property-change notifier with an event-sender override that keeps a dependency tree of property
 * names, built from one expression naming a dependent property and another naming the property it
 * depends on; changes can be raised by name string or by a name-returning Func with its owner.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

public interface IDependencyNotifier : INotifyPropertyChanged, IEventSenderOverride {
    void InitializePropertyDependencyTree(PropertyDependencyTree<String, String> dependentPropertiesMap);
    void PropertyChangeDependsOn<TDependentProperty, PropertyT>(PropertyDependencyTree<String, String> dependentPropertiesMap, Expression<Func<TDependentProperty>> dependentPropertyExpression, Expression<Func<PropertyT>> propertyExpression);
    /// <summary>
    /// SetProperty comes in four overloads that write through either a ref field or a getter and
    /// setter pair, take the name as a string or as a Func with its owner, and return a Boolean.
    /// </summary>
    Boolean SetProperty<T>(ref T fieldToSet, T newValue, string propertyName);
    Boolean SetProperty<PropertyT, AnonymousT>(ref PropertyT fieldToSet, PropertyT newValue, Func<string> propertyNameExpression, AnonymousT owner);
    Boolean SetProperty<T>(Func<T> getter, Action<T> setter, T value, string propertyName);
    Boolean SetProperty<PropertyT, AnonymousT>(Func<PropertyT> getter, Action<PropertyT> setter, PropertyT value, Func<string> propertyNameExpression, AnonymousT owner);
    void RaisePropertyChanged<AnonymousT>(Func<string> propertyNameExpression, AnonymousT owner);
    void RaisePropertyChanged(string propertyName);
    string Get<PropertyT>(Expression<Func<PropertyT>> expression);
}
