using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

namespace Views
{
    [ViewName("NewAccount")]
    public sealed class NewAccountWindow : TradingDialogs, IAccountEditor, IAccountCommands, IReferenceDataListener, IView, System.Windows.Markup.IComponentConnector
    {
        private readonly AccountCurrencyList _viewModel;
        private bool _initialized;
        public NewAccountWindow(UserSession session, IObjectCollection<AccountObject> accounts)
        {
            this.InitializeComponent();
            this._viewModel = new AccountCurrencyList(this, session, accounts);
            this.DataContext = this.GetViewModel();
        }
        public AccountCurrencyList GetViewModel()
        {
            return this._viewModel;
        }
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._initialized)
            {
                return;
            }
            this._initialized = true;
            Uri resourceLocator = new Uri(global::ResourceStrings.Lookup(-467534690), UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal Delegate ResolveHandler(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this._initialized = true;
        }
        Dispatcher IView.Dispatcher
        {
            get
            {
                return base.Dispatcher;
            }
        }
        void IView.Refresh()
        {
            base.Close();
        }
    }
    public sealed class MoneyLabel : ObservableViewBase, System.Windows.Markup.IComponentConnector
    {
        private bool _initialized;
        public MoneyLabel()
        {
            this.InitializeComponent();
        }
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(global::ResourceStrings.Lookup(-467482738), typeof(TextAlignment), typeof(MoneyLabel), new PropertyMetadata(TextAlignment.Left));
        public static readonly DependencyProperty MoneyProperty = DependencyProperty.Register(global::ResourceStrings.Lookup(-467482828), typeof(Money), typeof(MoneyLabel));
        public static readonly DependencyProperty TooltipProperty = DependencyProperty.Register(global::ResourceStrings.Lookup(-467483456), typeof(string), typeof(MoneyLabel));
        public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register(global::ResourceStrings.Lookup(-467584356), typeof(Brush), typeof(MoneyLabel));
        public TextAlignment TextAlignment
        {
            get
            {
                return (TextAlignment)this.GetValue(MoneyLabel.TextAlignmentProperty);
            }
            set
            {
                this.SetValue(MoneyLabel.TextAlignmentProperty, value);
            }
        }
        public Money Money
        {
            get
            {
                return (Money)this.GetValue(MoneyLabel.MoneyProperty);
            }
            set
            {
                this.SetValue(MoneyLabel.MoneyProperty, value);
            }
        }
        public string Tooltip
        {
            get
            {
                return (string)this.GetValue(MoneyLabel.TooltipProperty);
            }
            set
            {
                this.SetValue(MoneyLabel.TooltipProperty, value);
            }
        }
        public Brush BackgroundBrush
        {
            get
            {
                return (Brush)this.GetValue(MoneyLabel.BackgroundBrushProperty);
            }
            set
            {
                this.SetValue(MoneyLabel.BackgroundBrushProperty, value);
            }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._initialized)
            {
                return;
            }
            this._initialized = true;
            Uri resourceLocator = new Uri(global::ResourceStrings.Lookup(-467583322), UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this._initialized = true;
        }
    }
    public sealed class TimeSpanToDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TimeSpan)
            {
                return new DateTime(((TimeSpan)value).Ticks);
            }
            return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime)
            {
                return ((DateTime)value).TimeOfDay;
            }
            return value;
        }
    }
}
