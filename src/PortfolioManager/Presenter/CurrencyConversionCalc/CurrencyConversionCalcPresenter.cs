/*
 * Backs a dialog that relates an amount in one fixed currency to an amount in another and shows
 * the rate between them. The two currencies are set once in the constructor, while both amounts
 * start at zero and are edited through bound properties. ConversionRate is derived from the
 * amounts on each read, and the dependency tree tells bindings to re-read it when either amount
 * changes. OK and Cancel both refresh the view; only OK sets WasOkClicked, which is how the two
 * outcomes are told apart.
 */
using System.Linq.Expressions;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

namespace PortfolioManager.Presenter.CurrencyConversionCalc
{
    public class CurrencyConversionCalcPresenter : ViewHolder<ICurrencyConversionView>
    {
        private readonly ICommand okCommand;
        private readonly ICommand cancelCommand;
        private decimal fromValue;
        private readonly CurrencyObject fromCurrency;
        private decimal toValue;
        private readonly CurrencyObject toCurrency;
        private bool wasOkClicked;

        public CurrencyConversionCalcPresenter(ICurrencyConversionView view, CurrencyObject fromCurrency, CurrencyObject toCurrency) : base(view)
        {
            this.fromCurrency = fromCurrency;
            this.toCurrency = toCurrency;
            fromValue = default(decimal);
            toValue = default(decimal);
            WasOkClicked = false;
            okCommand = new RelayCommand(OnOkClick);
            cancelCommand = new RelayCommand(() =>
            {
                View.Refresh();
            });
        }


        public ICommand OkCommand => okCommand;

        public ICommand CancelCommand => cancelCommand;

        public decimal FromValue
        {
            get { return fromValue; }
            set { SetProperty(ref fromValue, value, Get(() => FromValue)); }
        }

        public CurrencyObject FromCurrency => fromCurrency;

        public decimal ToValue
        {
            get { return toValue; }
            set { SetProperty(ref toValue, value, Get(() => ToValue)); }
        }

        public CurrencyObject ToCurrency => toCurrency;

        public decimal? ConversionRate
        {
            // ToValue is the first argument and FromValue the second, so for a plain quotient, 100
            // from and 85 to give 0.85; the result type is nullable.
            get { return DecimalMath.SafeDivide(ToValue, FromValue); }
        }

        public bool WasOkClicked
        {
            get { return wasOkClicked; }
            private set { wasOkClicked = value; }
        }

        public override void InitializePropertyDependencyTree(
            PropertyDependencyTree<string, string> propertyDependencyTree)
        {
            base.InitializePropertyDependencyTree(propertyDependencyTree);

            // ConversionRate has no setter that could raise its own change notice, so it is
            // registered as depending on each amount.
            this.PropertyChangeDependsOn(propertyDependencyTree, () => ConversionRate, () => FromValue);
            this.PropertyChangeDependsOn(propertyDependencyTree, () => ConversionRate, () => ToValue);
        }

        private void OnOkClick()
        {
            WasOkClicked = true;
            View.Refresh();
        }
    }
}
