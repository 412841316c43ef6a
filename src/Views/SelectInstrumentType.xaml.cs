/*
 * Dialog that lets the user pick an instrument type and then opens the matching open-trade window.
 * It keeps the session given at construction; on confirm it builds a user data holder from the
 * session's user id and passes a factory for the chosen window to DialogLauncher.ShowDialogSafely,
 * with this dialog as owner. It then closes itself only if a user setting asks for that, while
 * cancel simply closes it.
 */
using PortfolioManager.DatabaseModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.Xpf;

namespace Views
{
    [ViewName("SelectInstrumentType")]
    public sealed partial class SelectInstrumentType : ErrorGuardWindow
    {
        private readonly UserSession portfolioManagerState;
        public SelectInstrumentType(UserSession portfolioManagerState)
        {
            this.portfolioManagerState = portfolioManagerState;

            this.InitializeComponent();
        }
        public UserSession PortfolioManagerState => this.portfolioManagerState;

        private void NonSortingCancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void NonSortingConfirm(object sender, RoutedEventArgs e)
        {
            // A fresh holder is built on each confirm. The open trades are fetched inside each
            // factory lambda, so only when the launcher invokes it.
            var userDataHolder = new UserDataHolder(this.PortfolioManagerState.GetUserId(), false, true);
            switch (this.SelectedInstrumentType)
            {
                case InstrumentType.Share:
                    DialogLauncher.ShowDialogSafely(() => new OpenShareTradeWindow(this.PortfolioManagerState, userDataHolder.GetEvents().GetAllOpenTrades()), this);
                    break;
                case InstrumentType.ShareMargin:
                    DialogLauncher.ShowDialogSafely(() => new OpenShareMarginTradeWindow(this.PortfolioManagerState, userDataHolder.GetEvents().GetAllOpenTrades()), this);
                    break;
                case InstrumentType.Futures:
                    DialogLauncher.ShowDialogSafely(() => new NewOpenFuturesTradeWindow(this.PortfolioManagerState, userDataHolder.GetEvents().GetAllOpenTrades()), this);
                    break;
                case InstrumentType.Forex:
                    DialogLauncher.ShowDialogSafely(() => new NewOpenForexTradeWindow(this.PortfolioManagerState, userDataHolder.GetEvents().GetAllOpenTrades()), this);
                    break;
                default:
                    // An instrument type with no case throws here, so no window opens and the
                    // close step below is skipped.
                    throw new InvalidEnumException(this.SelectedInstrumentType, CommonStrings.ThisInstrumentTypeIsNotSupported);
            }

            // Read from the settings store on each confirm, so a changed setting takes effect
            // without reopening the dialog.
            if (this.AutomaticallyCloseSelectInstrumentTypeWindow)
                this.Close();
        }

        private InstrumentType selectedInstrumentType;
        public InstrumentType SelectedInstrumentType
        {
            get { return this.selectedInstrumentType; }
            set { this.SetProperty(ref this.selectedInstrumentType, value, () => this.Get(() => this.SelectedInstrumentType), new SelectedInstrumentHolder<InstrumentType>(this.SelectedInstrumentType)); }
        }

        public bool AutomaticallyCloseSelectInstrumentTypeWindow => AppSettingsStore.Instance.UserGeneralSettings.AutomaticallyCloseSelectInstrumentTypeWindow;
    }
}
