/*
 * Dialog where the user picks a ticker type and, on Save, opens the matching editor window for a
 * stock, currency pair or futures ticker. The ticker collection, the error message and the user
 * session given to the constructor are passed on unchanged to that editor. The chosen type is read
 * from TickerType only when Save is clicked, and the dialog closes afterwards.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System.Windows;

namespace Views
{
    /// <summary>
    /// Interaction logic for SelectTickerTypeWindow.xaml
    /// </summary>
    [ViewName("SelectTickerType")]
    public sealed partial class TickerTypeDialog : DXWindowPortfolioManagerState
    {
        private readonly IObjectCollection<TickerBaseObject> _tickerBaseObject;
        private readonly string _errorMessageOnNoSelect;

        private TickerType _tickerType;
        #region Constructor.
        public TickerTypeDialog(UserSession portfolioManagerState, IObjectCollection<TickerBaseObject> tickerBaseObject, string errorMessageOnNoSelect)
            : base(portfolioManagerState, tickerBaseObject.GetSession())
        {
            _tickerBaseObject = tickerBaseObject;
            _errorMessageOnNoSelect = errorMessageOnNoSelect;

            InitializeComponent();
        }
        #endregion

        #region Event implementation.
        private void ButtonSave_Click(object o, RoutedEventArgs e)
        {
            // Each editor is built inside a lambda handed to DialogLauncher.ShowDialogSafely, with
            // this dialog as owner, so the launcher decides when construction happens.
            switch (TickerType)
            {
                case TickerType.Stock:
                    {
                        DialogLauncher.ShowDialogSafely(() => new StockTickerWindow(
                            PortfolioManagerState,
                            _tickerBaseObject,
                            _errorMessageOnNoSelect), this);
                    }
                    break;
                case TickerType.CurrencyPair:
                    {
                        DialogLauncher.ShowDialogSafely(() => new NewCurrencyPairTickerWindow(
                            PortfolioManagerState,
                            _tickerBaseObject,
                            _errorMessageOnNoSelect), this);
                    }
                    break;
                case TickerType.Futures:
                    {
                        DialogLauncher.ShowDialogSafely(() => new FuturesTickerEditWindow(
                            PortfolioManagerState,
                            _tickerBaseObject,
                            _errorMessageOnNoSelect), this);
                    }
                    break;
                default:
                    // An unlisted value throws before Close is reached, so this handler leaves the
                    // dialog open.
                    throw new InvalidEnumException(TickerType, nameof(TickerType));
            }

            Close();
        }

        private void ButtonCancel_Click(object o, RoutedEventArgs e)
        {
            // Cancel closes without opening any editor.
            Close();
        }
        #endregion

        #region Properties.
        /// <summary>
        /// A plain field-backed property that raises no change notice; until it is set, it holds
        /// the enum's zero value.
        /// </summary>
        public TickerType TickerType
        {
            get => _tickerType;

            set => _tickerType = value;
        }
        #endregion
    }
}
