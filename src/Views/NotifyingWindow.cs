/*
 * Base window that raises INotifyPropertyChanged events for its own properties. It hands every
 * SetProperty, RaisePropertyChanged and subscription call to one PropertyChangeNotifier, created
 * with the window as owner. Once loaded, it shrinks itself to fit the desktop work area and moves
 * back from negative coordinates.
 */
using MVVMFramework.ViewModels;
using System.ComponentModel;
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Views
{
    /// <summary>
    /// Window base with property change notification
    /// </summary>
    public class NotifyingWindow : System.Windows.Window, IDependencyNotifier, INotifyPropertyChanged, IEventSenderOverride
    {
        /// <summary>
        /// Holds this window's notification state, including the PropertyChanged subscribers; it is
        /// created once in the constructor and never replaced.
        /// </summary>
        private readonly PropertyChangeNotifier notifier;

        /// <summary>
        /// Constructor for the window base
        /// </summary>
        public NotifyingWindow()
        {
            notifier = new PropertyChangeNotifier(this);
            // This runs in the base constructor, so before the constructor body of any derived
            // window.
            notifier.InitializeDependencies();

            // Clamping waits for Loaded because a derived window's InitializeComponent, which
            // applies its XAML sizes, runs only after this constructor.
            Loaded += OnLoaded;
            // WPF defaults Language to en-US, so without this line bindings would format numbers
            // and dates that way rather than by the user's culture.
            Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);
        }

        /// <summary>
        /// Sets the sender of the CommunicationMessage to this
        /// </summary>
        public object EventSenderOverride { get; set; }

        /// <summary>
        /// When Window loaded set Height and Width
        /// </summary>
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var workarea = System.Windows.SystemParameters.WorkArea;
            // Example: with a work area 1040 high, a Height of 1200 becomes 1040 while 800 stays
            // 800; a Top of -30 becomes 0.
            Height = Math.Min(Height, workarea.Height);
            Width = Math.Min(Width, workarea.Width);
            Top = Math.Max(Top, 0);
            Left = Math.Max(Left, 0);
        }

        /// <inheritdoc />
        public virtual void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> dependingProperties)
        {
        }

        /// <inheritdoc />
        public void PropertyChangeDependsOn<TDependentProperty, PropertyT>(PropertyDependencyTree<string, string> dependingProperties, Expression<Func<TDependentProperty>> dependentProperty,
            Expression<Func<PropertyT>> property)
        {
            notifier.RegisterDependency(dependingProperties, dependentProperty, property);
        }

        /// <inheritdoc />
        public bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // Called from a property setter with no name given, CallerMemberName supplies that
            // property's name; the notifier's bool result is returned unchanged.
            return notifier.SetProperty(ref storage, value, propertyName);
        }

        /// <summary>
        /// The property is named by an expression such as () => Name.
        /// </summary>
        public bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> property)
        {
            // The notifier first turns the expression into a name, then this takes the same path
            // as the string overload.
            return notifier.SetProperty(ref storage, value, notifier.GetPropertyName(property));
        }

        /// <inheritdoc />
        public bool SetProperty<PropertyT, AnonymousT>(ref PropertyT storage, PropertyT value, Func<string> propertyFunc, AnonymousT anonymousObject)
        {
            return notifier.SetProperty(ref storage, value, propertyFunc, anonymousObject);
        }

        /// <inheritdoc />
        public bool SetProperty<T>(Func<T> getFunc, Action<T> setFunc, T value, [CallerMemberName] string propertyName = null)
        {
            return notifier.SetProperty(getFunc, setFunc, value, propertyName);
        }

        /// <inheritdoc />
        public bool SetProperty<PropertyT, AnonymousT>(Func<PropertyT> getFunc, Action<PropertyT> setFunc, PropertyT value, Func<string> propertyFunc, AnonymousT anonymousObject)
        {
            return notifier.SetProperty(getFunc, setFunc, value, propertyFunc, anonymousObject);
        }

        /// <inheritdoc />
        public void RaisePropertyChanged<AnonymousT>(Func<string> propertyFunc, AnonymousT anonymousObject)
        {
            notifier.NotifyChanged(propertyFunc, anonymousObject);
        }

        /// <inheritdoc />
        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            notifier.NotifyChanged(propertyName);
        }

        /// <inheritdoc />
        public string Get<PropertyT>(Expression<Func<PropertyT>> propertyFunc)
        {
            return notifier.GetPropertyName(propertyFunc);
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are stored in the notifier, not in the window, so the notifier is what
            // raises this event.
            add { notifier.SubscribeChanged(value); }
            remove { notifier.UnsubscribeChanged(value); }
        }
    }
}
