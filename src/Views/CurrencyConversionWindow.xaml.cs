#region

using System;
using System.Windows;

#endregion

namespace Views
{
    public sealed partial class CurrencyConversionWindow : ObservableViewBase
                                                               {
        public CurrencyConversionWindow()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty CurrencyConversionRateProperty = DependencyProperty.Register(
                                                                                                               ResourceStrings.Lookup( -467425657 ) , typeof(ICurrencyConversionRate), typeof(CurrencyConversionWindow));

        
        public ICurrencyConversionRate CurrencyConversionRate
        {
            get
            {
                return (ICurrencyConversionRate)GetValue(CurrencyConversionRateProperty);
            }
            set
            {
                SetValue(CurrencyConversionRateProperty, value);
            }
        }

        /// <summary>
        /// Opens the by-date rate dialog for the bound pair and copies its rate back only when the
        /// dialog was shown and OK was clicked.
        /// </summary>
        private void ButtonInfo_OnClick(object sender, RoutedEventArgs e)
        {
            Window parent = Window.GetWindow(this);
            CurrencyConversionRateByDateView model;
            // CurrencyConversionRate must be set before the click; its source and target
            // currencies seed the dialog.
            if (DialogLauncher.TryShowDialog(() => new CurrencyConversionRateByDateView(CurrencyConversionRate.SourceCurrencyObject, CurrencyConversionRate.TargetCurrencyObject), out model, parent))
            {
                if (model.ViewModel().WasOkClicked)
                {
                    // An OK with no rate chosen stores zero, not null.
                    CurrencyConversionRate.ConversionRate = model.ViewModel().ConversionRate ?? Decimal.Zero;
                }
            }
        }

    }
}
