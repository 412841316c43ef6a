/*
 * Raises PropertyChanged for an owning IDependencyNotifier and passes each change on to the
 * properties that depend on it. Dependency maps are built once per runtime type through
 * BindingHelper and cached in a static dictionary shared by all instances. InitializeDependencies
 * must run before NotifyChanged is called with a non-blank name, because it sets this instance's
 * map. The SetProperty overloads compare, assign and then call NotifyChanged, and names taken from
 * lambdas are cached per anonymous marker type. Subscribers are held in one delegate that is
 * updated with compare-and-swap loops instead of locks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

public sealed class PropertyChangeNotifier
{
    /// <summary>
    /// Keyed by the anonymous marker type passed as nameResolvetype; the first name computed for a
    /// type is reused for every later call with that type, even if a different lambda is passed.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, string> AnonymousTPropertyChangedArgsUniqueNameMapper = new ConcurrentDictionary<Type, string>();
    /// <summary>
    /// Shared by all instances: one map per runtime type of the owner, from a property name to the
    /// names that must be notified after it.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, IReadOnlyDictionary<string, IReadOnlyCollection<string>>> TypeDependencyMapper = new ConcurrentDictionary<Type, IReadOnlyDictionary<string, IReadOnlyCollection<string>>>();

    /// <summary>
    /// Set by InitializeDependencies and null until then.
    /// </summary>
    private IReadOnlyDictionary<string, IReadOnlyCollection<string>> independedAnddependPropertyMapper;

    private readonly IDependencyNotifier propertyChangedAware;

    /// <summary>
    /// Replaced as a whole on each subscribe or unsubscribe; RaisePropertyChangedEvent invokes a
    /// local copy of it.
    /// </summary>
    private PropertyChangedEventHandler OnPropertyChanged;

    public PropertyChangeNotifier(IDependencyNotifier propertyChangedAware)
    {
        this.propertyChangedAware = propertyChangedAware;
    }

    /// <summary>
    /// Compare-and-swap loop: combines from the delegate last read and stores the result only if
    /// the field still holds that delegate; if another thread changed it in between,
    /// CompareExchange returns the newer delegate and the loop retries from it.
    /// </summary>
    private void AddEventHandler(PropertyChangedEventHandler value)
    {
        PropertyChangedEventHandler oldHandler = OnPropertyChanged;
        PropertyChangedEventHandler assumedHandler;
        do
        {
            assumedHandler = oldHandler;

            var newHandler = (PropertyChangedEventHandler)Delegate.Combine(assumedHandler, value);

            oldHandler = System.Threading.Interlocked.CompareExchange(ref OnPropertyChanged, newHandler, assumedHandler);
        }
        while (oldHandler != assumedHandler);
    }

    /// <summary>
    /// Same retry loop as AddEventHandler but with Delegate.Remove; removing a handler that was
    /// never added leaves the delegate unchanged, and removing the last one leaves the field null.
    /// </summary>
    private void RemoveEventHandler(PropertyChangedEventHandler value)
    {
        PropertyChangedEventHandler oldHandler = OnPropertyChanged;
        PropertyChangedEventHandler assumedHandler;
        do
        {
            assumedHandler = oldHandler;

            var newHandler = (PropertyChangedEventHandler)Delegate.Remove(assumedHandler, value);

            oldHandler = System.Threading.Interlocked.CompareExchange(ref OnPropertyChanged, newHandler, assumedHandler);
        }
        while (oldHandler != assumedHandler);
    }

    public void InitializeDependencies()
    {
        Type objType = propertyChangedAware.GetType();

        // GetOrAdd runs the factory when the type has no cached map, so
        // InitializePropertyDependencyTree is called on the instance that builds the map; later
        // instances of that type just receive the cached map.
        independedAnddependPropertyMapper = TypeDependencyMapper.GetOrAdd(
                                                objType,
                                                (Type argValue) =>
                                                {
                                                    var tempPropertyDependencyMapper = BindingHelper.GetDependencies(argValue);

                                                    propertyChangedAware.InitializePropertyDependencyTree(tempPropertyDependencyMapper);

                                                    return tempPropertyDependencyMapper;
                                                }
                                            );
    }

    /// <summary>
    /// Passes through to BindingHelper to add one dependent and depended-on pair to the given tree.
    /// </summary>
    public void RegisterDependency<PropertyT, TPropertyItDependsOn>(PropertyDependencyTree<string, string> index, Expression<Func<PropertyT>> dependentProperty, Expression<Func<TPropertyItDependsOn>> dependentInnerProperty)
    {
        BindingHelper.RegisterDependency(index, dependentProperty, dependentInnerProperty);
    }
    
    /// <summary>
    /// Returns true only when the value differed and was stored.
    /// EqualityComparer&lt;PropertyT&gt;.Default decides equality, so a type's Equals override
    /// applies; for example, field 5 and value 5 return false with no assignment and no event.
    /// </summary>
    public bool SetProperty<PropertyT>(ref PropertyT field, PropertyT value, string propertyName)
    {
        var result = System.Collections.Generic.EqualityComparer<PropertyT>.Default.Equals(field, value);

        if (!result)
        {
            field = value;

            NotifyChanged(propertyName);
        }

        return !result;
    }

    public bool SetProperty<PropertyT, AnonymousT>(ref PropertyT field, PropertyT value, Func<string> anonymousExpression, AnonymousT nameResolvetype)
    {
        // The lambda runs only when typeof(AnonymousT) has no cached name; the passed instance
        // serves only to infer that type.
        var propertyName = AnonymousTPropertyChangedArgsUniqueNameMapper.GetOrAdd(
                                                                                    typeof(AnonymousT),
                                                                                    (Type argValue) =>
                                                                                    {
                                                                                        return anonymousExpression();
                                                                                    }
                                                                                );

        return SetProperty(ref field, value, propertyName);
    }

    /// <summary>
    /// Same compare, assign and notify steps as the ref overload, but through accessors: getFunc
    /// runs once for the comparison, and setFunc runs only when the values differ.
    /// </summary>
    public bool SetProperty<T>(Func<T> getFunc, Action<T> setFunc, T value, string propertyName)
    {
        var result = System.Collections.Generic.EqualityComparer<T>.Default.Equals(getFunc(), value);

        if (!result)
        {
            setFunc(value);

            NotifyChanged(propertyName);
        }

        return !result;
    }
    public bool SetProperty<PropertyT, AnonymousT>(Func<PropertyT> getFunc, Action<PropertyT> setFunc, PropertyT value, Func<string> anonymousExpression, AnonymousT nameResolvetype)
    {
        var propertyName = AnonymousTPropertyChangedArgsUniqueNameMapper.GetOrAdd(
                                                                                    typeof(AnonymousT),
                                                                                    (Type argValue) =>
                                                                                    {
                                                                                        return anonymousExpression();
                                                                                    }
                                                                                );

        return SetProperty(getFunc, setFunc, value, propertyName);
    }

    /// <summary>
    /// Resolves the name the same way as the anonymous SetProperty overloads, then notifies without
    /// changing any value.
    /// </summary>
    public void NotifyChanged<AnonymousT>(Func<string> anonymousExpression, AnonymousT nameResolvetype)
    {
        var propertyName = AnonymousTPropertyChangedArgsUniqueNameMapper.GetOrAdd(
                                                                                    typeof(AnonymousT),
                                                                                    (Type argValue) =>
                                                                                    {
                                                                                        return anonymousExpression();
                                                                                    }
                                                                                );
                    
        NotifyChanged(propertyName);
    }

    /// <summary>
    /// Raises the event for the name itself first, then visits its dependents depth-first. Example:
    /// with Price mapped to [Total] and Total mapped to [Summary], notifying Price raises Price,
    /// Total, Summary in that order.
    /// </summary>
    public void NotifyChanged(string propertyName)
    {
        RaisePropertyChangedEvent(propertyName);

        // Null or whitespace names still raise the event but skip the dependency lookup.
        if (!string.IsNullOrWhiteSpace(propertyName))
        {
            if (independedAnddependPropertyMapper.TryGetValue(propertyName, out IReadOnlyCollection<string> nextPropertyNames))
            {
                foreach (string nextPropertyName in nextPropertyNames)
                {
                    NotifyChanged(nextPropertyName);
                }
            }
        }
    }

    private void RaisePropertyChangedEvent(string propertyName)
    {
        // The local copy keeps this call unaffected if another thread replaces the field between
        // the null check and the invocation.
        PropertyChangedEventHandler handler = OnPropertyChanged;

        if (handler != null)
        {
            // The sender is the owner's EventSenderOverride when set, otherwise the owner itself.
            handler(propertyChangedAware.EventSenderOverride ?? propertyChangedAware, new PropertyChangedEventArgs(propertyName));
        }
    }

    public string GetPropertyName<PropertyT>(Expression<Func<PropertyT>> propertyExpression)
    {
        return ReflectionExtensions.GetMemberName(propertyExpression);
    }

    public void SubscribeChanged(PropertyChangedEventHandler value)
    {
        AddEventHandler(value);
    }

    public void UnsubscribeChanged(PropertyChangedEventHandler value)
    {
        RemoveEventHandler(value);
    }

}
