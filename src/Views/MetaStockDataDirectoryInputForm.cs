/*
 * Code-behind for a WPF form that exposes three dependency properties for binding: IsPrintingMode,
 * which defaults to false, plus TextEditStyle and Currency, which are registered without metadata
 * and so start at the framework default for their types.
 */
using System.Windows;
using PortfolioManager.BusinessModel;

namespace Views
{
    public sealed partial class MetaStockDataDirectoryInputForm : ObservableViewBase
    {
        public MetaStockDataDirectoryInputForm()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty IsPrintingModeProperty = DependencyProperty.Register(
            "IsPrintingMode", typeof(bool), typeof(MetaStockDataDirectoryInputForm), new PropertyMetadata(false));

        public bool IsPrintingMode
        {
            // These CLR wrappers only forward to GetValue and SetValue; WPF bindings and XAML set
            // the dependency property directly, so any logic added to these setters would be
            // bypassed.
            get => (bool) GetValue(IsPrintingModeProperty);
            set => SetValue(IsPrintingModeProperty, value);
        }

        public static readonly DependencyProperty TextEditStyleProperty = DependencyProperty.Register(
            "TextEditStyle", typeof(Style), typeof(MetaStockDataDirectoryInputForm));

        public Style TextEditStyle
        {
            get => (Style) GetValue(TextEditStyleProperty);
            set => SetValue(TextEditStyleProperty, value);
        }

        public static readonly DependencyProperty CurrencyProperty = DependencyProperty.Register(
            "Currency", typeof(Currency), typeof(MetaStockDataDirectoryInputForm));

        public Currency Currency
        {
            get => (Currency) GetValue(CurrencyProperty);
            set => SetValue(CurrencyProperty, value);
        }
    }
}
