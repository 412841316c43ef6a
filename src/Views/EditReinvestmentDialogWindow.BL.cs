/*
 * Backs a dialog for editing an open share trade. It exposes the current trade, lookup lists and
 * the trade's trading notes for binding, and handles the save, cancel and note buttons. Save runs
 * a validator on the current trade; only when no errors are found does it refresh the session and
 * close, otherwise the errors are shown and the dialog stays open. FullEdit and HasBeenAdjusted
 * are derived from the trade's quantity records on every read. The note buttons work through the
 * notes data source set up in the constructor.
 */
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.Validation.Validator.DatabaseModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Views
{
    [ViewName("EditReinvestment")]
    public sealed partial class EditReinvestmentDialogWindow : ManagerWindowBase, IAdjustableItem, IOpenShareTradeViewModel, INotifyPropertyChanged
    {
        public ManagerWindowBase This
        {
            get { return this; }
        }

        /// <summary>
        /// Der OpenShareTradeObject
        /// </summary>
        public OpenShareTradeObject OpenShareTradeObject
        {
            // Read from the persistent set on every access rather than kept in a field, so callers
            // get whatever that set currently returns.
            get { return this.openShareTradeObject.Current(); }
        }

        /// <summary>
        /// True, wenn von der Species die Wechselkursterminänderung aktiviert werden kann, ansonsten false
        /// </summary>
        public bool IsCurrencyConversionRateEnabled { get => isCurrencyConversionRateEnabled; set => SetProperty(ref isCurrencyConversionRateEnabled, value, () => IsCurrencyConversionRateEnabled); }

        /// <summary>
        /// Die Sitzung der Transaktionshinweise
        /// </summary>
        public IObjectCollection<TradingNoteObject> TradingNotesSession => this.tradingNotesSessionFactory.TradingNotesSession;

        /// <summary>
        /// Die ausgewählte TradingNote
        /// </summary>
        public TradingNoteObject SelectedTradingNoteObject { get => selectedTradingNoteObject; set => SetProperty(ref selectedTradingNoteObject, value, () => SelectedTradingNoteObject); }

        /// <summary>
        /// Die BrokerageFormula (Gebüührenmodelllisten)
        /// </summary>
        public ReadOnlyCustomBindingList<BrokerageFormulaObject> BrokerageFormulaObjects => Session.GetBrokerageFormulaCache().GetBrokerageFormulas().DatabaseModelObjectCollection;

        /// <summary>
        /// Die Geschäftsbanken
        /// </summary>
        public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects => Session.GetDividends().ActiveAccountObjects;

        /// <summary>
        /// Die Wertpapiersammelbestandsliste
        /// </summary>
        public ReadOnlyCustomBindingList<TradeGroupObject> ActiveTradeGroupObjects => Session.GetTaxLots().ActiveTradeGroupObjects;

        public bool FullEdit
        {
            get
            {
                // True only while no quantity record has any close records. Close counts [0, 0]
                // give true, [0, 2] give false, and a trade with no quantity records gives true
                // because Any is false.
                return !OpenShareTradeObject.OpenTradeQuantityObjects.Select(s => s.CloseTradeQuantityObjects.Count).Any(a => a > 0);
            }
        }

        public bool HasBeenAdjusted
        {
            get
            {
                // Zero or one quantity record gives false; two or more give true.
                return OpenShareTradeObject.OpenTradeQuantityObjects.Count > 1;
            }
        }

        /// <summary>
        /// Die Validierung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveButtonBase_Click(object sender, RoutedEventArgs e)
        {
            OpenShareTradeObjectValidator validation = new OpenShareTradeObjectValidator(OpenShareTradeObject);
            // On errors nothing is refreshed or closed, so the user can correct the input in the
            // same dialog.
            if (!validation.Errors.HasErrors)
            {
                // The refresh happens only after validation has passed and before the window
                // closes.
                this.Session.GetSession().Refresh();
                Close();
            }
            else
            {
                ValidationDialogs.ShowErrors(this, validation.Errors);
            }
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // The notes set is queried at click time and handed to the new-note dialog.
            IObjectSet<TradingNoteObject> tradingNotes = this.tradingNotesSessionFactory.QueryTradingNotes();
            DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(PortfolioManagerState, tradingNotes), this);
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            // Edit and delete both check the selected note first; if that check fails, no dialog
            // opens and nothing is removed.
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
            {
                // The selection is built from the selected note, so the edit dialog works on that
                // one note.
                IModelSource<TradingNoteObject, TradingNoteObject> selection = this.tradingNotesSessionFactory.BuildTradingNoteSelection(SelectedTradingNoteObject);
                DialogLauncher.ShowDialogSafely(() => new TradingNoteEditWindow(PortfolioManagerState, selection), this);
            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
            {
                // Removal from the notes session happens only after the user confirms.
                if (ValidationDialogs.ConfirmAction(this))
                {
                    this.TradingNotesSession.Remove(SelectedTradingNoteObject);
                }
            }
        }

        private void CancelButtonBase_Click(object sender, RoutedEventArgs e)
        {
            // Closes without validating or refreshing the session.
            Close();
        }
    }
}
