using System;
using System.ComponentModel;
using System.Windows;
using PortfolioManager.Validation.Validator.DatabaseModel;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.Collection.BindingList;

namespace Views
{
    [ViewName("NewReinvestment")]
    public sealed partial class NewReinvestmentWindow : ManagerWindowBase, IOpenShareTradeViewModel, INotifyPropertyChanged
	{
        readonly PropertyChangedLinks PropertyChangedLinks;

        /// <summary>
        /// Kept in a field so the linked open-trade logger stays alive for the window's lifetime.
        /// </summary>
        readonly ModelChangeLogger<OpenTradeBaseObject> LinkedOpenTradeSession;
		readonly OpenShareTradeObject _OpenShareTradeObject;
        readonly TradingNotesDataSource TradingNoteManager;
        readonly IObjectCollection<OpenTradeBaseObject> OpenShareTradeSession;

        /// <summary>
        /// Gets this window.
        /// </summary>
        public ManagerWindowBase This => this;

        /// <summary>
        /// Gets the open share trade object.
        /// </summary>
        public OpenShareTradeObject OpenShareTradeObject => _OpenShareTradeObject;

        bool _IsCurrencyConversionRateEnabled;
        /// <summary>
        /// Gets or sets the is currency conversion rate enabled.
        /// </summary>
        /// <value>
        /// The is currency conversion rate enabled.
        /// </value>
        public bool IsCurrencyConversionRateEnabled { get => _IsCurrencyConversionRateEnabled; set => SetProperty(ref _IsCurrencyConversionRateEnabled, value, () => IsCurrencyConversionRateEnabled); }

        /// <summary>
        /// Gets the brokerage formula objects.
        /// </summary>
        /// <value>
        /// The brokerage formula objects.
        /// </value>
        public ReadOnlyCustomBindingList<BrokerageFormulaObject> BrokerageFormulaObjects => Session.GetBrokerageFormulaCache().GetBrokerageFormulas().DatabaseModelObjectCollection;
        /// <summary>
        /// Gets the active account objects.
        /// </summary>
        /// <value>
        /// The active account objects.
        /// </value>
        public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects => Session.GetDividends().ActiveAccountObjects;

        /// <summary>
        /// Gets the active trade group objects.
        /// </summary>
        public ReadOnlyCustomBindingList<TradeGroupObject> ActiveTradeGroupObjects => Session.GetTaxLots().ActiveTradeGroupObjects;
        /// <summary>
        /// Gets the trading notes session.
        /// </summary>
        /// <value>
        /// The trading notes session.
        /// </value>
        public IObjectCollection<TradingNoteObject> TradingNotesSession => TradingNoteManager.TradingNotesSession;

        TradingNoteObject _SelectedTradingNoteObject;
        /// <summary>
        /// Gets or sets the selected trading note object.
        /// </summary>
        /// <value>
        /// The selected trading note object.
        /// </value>
        public TradingNoteObject SelectedTradingNoteObject { get => _SelectedTradingNoteObject; set => SetProperty(ref _SelectedTradingNoteObject, value, () => SelectedTradingNoteObject); }

        /// <summary>
        /// Initializes a new instance of the <see cref="NewReinvestmentWindow"/> class.
        /// </summary>
        /// <param name="applicationSetteingState">The user session.</param>
        /// <param name="openShareTradeSession">The open share trade session.</param>
        public NewReinvestmentWindow(UserSession applicationSetteingState, IObjectCollection<OpenTradeBaseObject> openShareTradeSession) : base(applicationSetteingState, openShareTradeSession.GetSession())
        {
            OpenShareTradeSession = openShareTradeSession;
            // The trade is looked up with an empty key array, so the session is expected to hold
            // exactly the one open share trade this window edits.
            _OpenShareTradeObject = openShareTradeSession.GetByKeys<OpenShareTradeObject>(Array.Empty<object>());
            // Notes are bound to the trade object fetched above, so this must run after it is
            // assigned.
            TradingNoteManager = new TradingNotesDataSource(Session.GetSession(), false, OpenShareTradeObject);
            LinkedOpenTradeSession = OpenTradeQueries.CreateLinkedOpenTrade<OpenTradeBaseObject>(Session.UserObject, openShareTradeSession);

            // Links are created before the binder runs so that account currency changes can raise
            // PropertyChanged on this window from the start.
            PropertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);
            TradeDefaultsBinder.BindAccountCurrency(PropertyChangedLinks, this);

            // Defaults are applied before InitializeComponent so that the first bindings read
            // filled values instead of being refreshed after load.
            TradeDefaultsBinder.ApplyDefaults(this);
            InitializeComponent();
        }

        private void PART_SaveButton_Click(object sender, RoutedEventArgs ev)
        {
            // The validator is built fresh on each click, so its errors reflect the trade's
            // current values.
            var wValidator = new OpenShareTradeObjectValidator(OpenShareTradeObject);

            if (!wValidator.Errors.HasErrors)
            {
                // The whole root is saved, not just this trade, so pending changes elsewhere in
                // the session are written too; the window only closes after saving.
                Session.GetSession().Refresh();
                Close();
            }
            else ValidationDialogs.ShowErrors(this, wValidator.Errors);
        }

        private void PART_NotesAddNewButton_Click(object sender, RoutedEventArgs ev)
        {
            // The notes query is taken at click time and handed to the dialog, which adds the new
            // note there.
            var wTradingNotes = TradingNoteManager.QueryTradingNotes();
            DialogLauncher.ShowDialogSafely(() => new NewTradingNoteWindow(PortfolioManagerState, wTradingNotes), this);
        }

        private void PART_NotesEditButton_Click(object sender, RoutedEventArgs ev)
        {
            // A null or invalid selection stops here with the validation message, so the edit
            // dialog never opens without a note.
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject))
            {
                var wTradingNote = TradingNoteManager.BuildTradingNoteSelection(SelectedTradingNoteObject);
                DialogLauncher.ShowDialogSafely(() => new TradingNoteEditWindow(PortfolioManagerState, wTradingNote), this);
            }
        }

        private void PART_NotesDeleteButton_Click(object sender, RoutedEventArgs ev)
        {
            // Deletion needs both a valid selection and the user's confirmation; the checks
            // short-circuit, so no prompt appears when nothing is selected.
            if (ValidationDialogs.ValidateObject(this, SelectedTradingNoteObject) && ValidationDialogs.ConfirmAction(this))
            {
                // The note is removed from the notes session the grid is bound to, so the list
                // updates without a reload.
                TradingNoteManager.TradingNotesSession.Remove(SelectedTradingNoteObject);
            }
        }

        private void PART_CancelButton_Click(object sender, RoutedEventArgs ev)
        {
            // Closing without saving leaves edits unsaved by this window.
            Close();
        }
    }
}
