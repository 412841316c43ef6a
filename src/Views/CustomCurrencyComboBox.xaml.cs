/*
 * Backs a currency picker control: its dependency properties expose a bindable list of currency
 * objects, the chosen currency, whether an extra button is shown and a command for that button,
 * and a button click is relayed to ButtonPressed subscribers. A plain binding on the selection
 * already writes the user's choice back to its source. Around each relayed click the control is
 * disabled and then re-enabled through the overridable Before and After hooks.
 */
namespace Views {
    
    public partial class CurrencyObjectPicker : ObservableViewBase {
        
        public static readonly System.Windows.DependencyProperty CurrencyObjectsProperty = System.Windows.DependencyProperty.Register("CurrencyObjects", typeof(System.Collections.Generic.IEnumerable<PortfolioManager.DatabaseModel.CurrencyObject>), typeof(CurrencyObjectPicker));
        /// <summary>
        /// Registered with BindsTwoWayByDefault, so a binding on SelectedCurrencyObject pushes the
        /// picked currency back to its source without Mode=TwoWay written in markup.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SelectedCurrencyObjectProperty = System.Windows.DependencyProperty.Register("SelectedCurrencyObject", typeof(PortfolioManager.DatabaseModel.CurrencyObject), typeof(CurrencyObjectPicker), new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// Defaults to false, so the button stays hidden unless a consumer sets or binds this to
        /// true.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsButtonVisibleProperty = System.Windows.DependencyProperty.Register("IsButtonVisible", typeof(bool), typeof(CurrencyObjectPicker), new System.Windows.PropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty ButtonCommandProperty = System.Windows.DependencyProperty.Register("ButtonCommand", typeof(System.Windows.Input.ICommand), typeof(CurrencyObjectPicker));
        
        public CurrencyObjectPicker() {
            this.InitializeComponent();
        }
        
        public event System.Windows.RoutedEventHandler ButtonPressed;
        
        public System.Collections.Generic.IEnumerable<PortfolioManager.DatabaseModel.CurrencyObject> CurrencyObjects {
            get {
                return ((System.Collections.Generic.IEnumerable<PortfolioManager.DatabaseModel.CurrencyObject>)(this.GetValue(CurrencyObjectsProperty)));
            }
            set {
                this.SetValue(CurrencyObjectsProperty, value);
            }
        }
        public PortfolioManager.DatabaseModel.CurrencyObject SelectedCurrencyObject {
            get {
                return ((PortfolioManager.DatabaseModel.CurrencyObject)(this.GetValue(SelectedCurrencyObjectProperty)));
            }
            set {
                this.SetValue(SelectedCurrencyObjectProperty, value);
            }
        }
        public bool IsButtonVisible {
            get {
                return ((bool)(this.GetValue(IsButtonVisibleProperty)));
            }
            set {
                this.SetValue(IsButtonVisibleProperty, value);
            }
        }
        public System.Windows.Input.ICommand ButtonCommand {
            get {
                return ((System.Windows.Input.ICommand)(this.GetValue(ButtonCommandProperty)));
            }
            set {
                this.SetValue(ButtonCommandProperty, value);
            }
        }
        
        /// <summary>
        /// The event delegate is copied to a local before the null check, so the handler invoked is
        /// the one that was tested; with no subscribers the hooks are skipped too, and an
        /// unobserved click leaves the control untouched.
        /// </summary>
        protected virtual void OnButtonClick(object sender, System.Windows.RoutedEventArgs e) {
            System.Windows.RoutedEventHandler handler = this.ButtonPressed;
            if (handler != null) {
                // Subscribers run between the two hooks, so by default the control is disabled
                // while they run and enabled again when they return.
                this.BeforeButtonPressed(sender, e);
                handler(sender, e);
                this.AfterButtonPressed(sender, e);
            }
        }
        
        protected virtual void BeforeButtonPressed(object sender, System.Windows.RoutedEventArgs e) {
            // In WPF a disabled element also disables its children, including the button, so it
            // cannot be clicked again until AfterButtonPressed runs.
            this.IsEnabled = false;
        }
        
        protected virtual void AfterButtonPressed(object sender, System.Windows.RoutedEventArgs e) {
            this.IsEnabled = true;
        }
    }
}
