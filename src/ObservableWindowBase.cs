/*
 * Base DevExpress window that sends all property-change notification through one
 * PropertyChangeNotifier and logs its lifecycle. The constructor builds the notifier, gets the
 * window's name, logs creation and hooks Loaded, Closed and Unloaded, and each handler logs again
 * with that stored name. Every SetProperty overload, RaisePropertyChanged, Get and the
 * PropertyChanged event forward to the same notifier. Handlers added through the event are
 * therefore held by the notifier that the setters use. InitializePropertyDependencyTree is an
 * empty virtual hook that subclasses can override, and PropertyChangeDependsOn adds entries to the
 * tree it receives.
 */
using DevExpress.Xpf.Core;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Markup;

public abstract class ObservableWindowBase : DXWindow, 
IDependencyNotifier,
IEventSenderOverride,
INotifyPropertyChanged
{
    /// <summary>
    /// Created with this window as its argument and never replaced, so every notification member
    /// works on the same instance.
    /// </summary>
    private readonly PropertyChangeNotifier notifier;

    private readonly string windowName;

    private readonly ILogSink logger;

    /// <summary>
    /// Only stored and returned by EventSenderOverride; nothing in this class reads it.
    /// </summary>
    private object eventSenderOverride;

    protected ObservableWindowBase() : base()
    {
        notifier = new PropertyChangeNotifier(this);
        // Must follow the assignment above, since the notifier has to exist before its
        // dependencies are initialized.
        notifier.InitializeDependencies();
        logger = new LogFileNameFormatter();
        string name;

        // When the class name cannot be taken from the runtime type, a fixed resource string is
        // used as the name instead.
        if (!ArgumentValidator.TryExtractClassName(GetType(), out name))
        {
            name = ResourceStrings.Lookup(-467589512);
        }

        var message = string.Format(ResourceStrings.Lookup(-467589619), name);
        // Logs with the local name, because windowName is only assigned on the next line.
        GetLogger().LogInfo(message, ResourceStrings.Lookup(-467589589), ResourceStrings.Lookup(-467467278), 36);
        windowName = name;
        // Handlers are attached in the constructor, so they are in place before the window can
        // load, close or unload.
        Loaded += new RoutedEventHandler(OnLoaded);
        Closed += new EventHandler(OnClosed);
        Unloaded += new RoutedEventHandler(OnUnloaded);
        // Without this, WPF bindings format numbers and dates as en-US; this makes them follow the
        // current culture.
        Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);
    }

    protected ILogSink GetLogger()
    {
        return logger;
    }

    public object EventSenderOverride
    {
        get
        {
            return eventSenderOverride;
        }

        set
        {
            eventSenderOverride = value;
        }
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        var workArea = SystemParameters.WorkArea;

        // Keeps the window no larger than the work area. For example, a Height of 1200 on a
        // 1040-high work area becomes 1040, and a Top of -20 becomes 0.
        Height = Math.Min(Height, workArea.Height);
        Width = Math.Min(Width, workArea.Width);
        Top = Math.Max(Top, 0);
        Left = Math.Max(Left, 0);
        // Bindings on this window resolve against the window itself, but only from this point on.
        DataContext = this;
        var message = string.Format(ResourceStrings.Lookup(-467589136), windowName);
        GetLogger().LogInfo(message, ResourceStrings.Lookup(-467589589), ResourceStrings.Lookup(-467589247), 59);
    }

    private void OnClosed(object sender, EventArgs e)
    {
        var message = string.Format(ResourceStrings.Lookup(-467589206), windowName);
        GetLogger().LogInfo(message, ResourceStrings.Lookup(-467589589), ResourceStrings.Lookup(-467589189), 65);
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        var message = string.Format(ResourceStrings.Lookup(-467589300), windowName);
        GetLogger().LogInfo(message, ResourceStrings.Lookup(-467589589), ResourceStrings.Lookup(-467589293), 71);
    }

    public virtual void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> tree)
    {

    }

    /// <summary>
    /// Describes that TDependentProperty depends on PropertyT, so when PropertyT changes,
    /// then the bindings to TDependentProperty will also be updated.
    /// </summary>
    public void PropertyChangeDependsOn<TDependentProperty, PropertyT>(PropertyDependencyTree<string, string> tree, Expression<Func<TDependentProperty>> dependent, Expression<Func<PropertyT>> property)
    {
        // Passes all three arguments straight to the notifier's RegisterDependency.
        PropertyChangeNotifier target = notifier;
        PropertyDependencyTree<string, string> dependencyTree = tree;
        Expression<Func<TDependentProperty>> dependentExpression = dependent;
        Expression<Func<PropertyT>> propertyExpression = property;
        target.RegisterDependency<TDependentProperty, PropertyT>(dependencyTree, dependentExpression, propertyExpression);
    }

    public bool SetProperty<T>(ref T field, T value, string propertyName)
    {
        PropertyChangeNotifier target = notifier;
        T newValue = value;
        // Returns whatever bool the notifier's SetProperty reports; this overload takes no other
        // step.
        var changed = target.SetProperty<T>(ref field, newValue, propertyName);
        return changed;
    }

    /// <summary>
    /// The expression names the property, e.g. () =&gt; Saved; some windows pass the value and the
    /// expression as named arguments contextValue and context.
    /// </summary>
    public bool SetProperty<T>(ref T field, T contextValue, Expression<Func<T>> context)
    {
        // Turns the expression into a name with Get, so this path ends in the string overload
        // above.
        return SetProperty<T>(ref field, contextValue, Get(context));
    }

    /// <summary>
    /// The generator gives the property name, e.g. () =&gt; Get(() =&gt; Name). Ranked below the
    /// expression form so that () =&gt; Name on a string property still means the expression.
    /// </summary>
    [System.Runtime.CompilerServices.OverloadResolutionPriority(-1)]
    public bool SetProperty<T>(ref T field, T value, Func<string> propertyNameGenerator)
    {
        // Calls the generator once, before the set, and passes its string on.
        return SetProperty<T>(ref field, value, propertyNameGenerator());
    }

    public bool SetProperty<PropertyT, AnonymousT>(ref PropertyT field, PropertyT value, Func<string> propertyName, AnonymousT extra)
    {
        PropertyChangeNotifier target = notifier;
        PropertyT newValue = value;
        // Unlike the overload above, this passes the name generator to the notifier without
        // calling it, together with extra.
        var changed = target.SetProperty<PropertyT, AnonymousT>(ref field, newValue, propertyName, extra);
        return changed;
    }

    public bool SetProperty<T>(Func<T> getter, Action<T> setter, T value, string propertyName)
    {
        PropertyChangeNotifier target = notifier;
        Func<T> read = getter;
        Action<T> write = setter;
        // Reads and writes through the getter and setter instead of a ref field, so the value can
        // live outside this class.
        var changed = target.SetProperty<T>(read, write, value, propertyName);
        return changed;
    }

    public bool SetProperty<PropertyT, AnonymousT>(Func<PropertyT> getter, Action<PropertyT> setter, PropertyT value, Func<string> propertyName, AnonymousT extra)
    {
        PropertyChangeNotifier target = notifier;
        Func<PropertyT> read = getter;
        Action<PropertyT> write = setter;
        var changed = target.SetProperty<PropertyT, AnonymousT>(read, write, value, propertyName, extra);
        return changed;
    }

    public void RaisePropertyChanged<AnonymousT>(Func<string> propertyName, AnonymousT extra)
    {
        PropertyChangeNotifier target = notifier;
        Func<string> name = propertyName;
        AnonymousT argument = extra;
        target.NotifyChanged<AnonymousT>(name, argument);
    }

    public void RaisePropertyChanged(string propertyName)
    {
        PropertyChangeNotifier target = notifier;
        string name = propertyName;
        target.NotifyChanged(name);
    }

    public string Get<PropertyT>(Expression<Func<PropertyT>> property)
    {
        PropertyChangeNotifier target = notifier;
        Expression<Func<PropertyT>> expression = property;
        // The notifier produces the name, so Get returns the same name that the expression-based
        // SetProperty uses.
        var name = target.GetPropertyName<PropertyT>(expression);
        return name;
    }

    public event PropertyChangedEventHandler PropertyChanged
    {
        // The event has no backing field. Subscribers are held by the notifier, and the notifier
        // raises the event.
        add
        {
            PropertyChangeNotifier target = notifier;
            PropertyChangedEventHandler handler = value;
            target.SubscribeChanged(handler);
        }

        remove
        {
            PropertyChangeNotifier target = notifier;
            PropertyChangedEventHandler handler = value;
            target.UnsubscribeChanged(handler);
        }
    }
}
