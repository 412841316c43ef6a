/*
 * Backs a WPF window for editing or creating the close (sell) side of a share margin trade. Either
 * constructor resolves the close trade, the open trade it sells from, the sell-quantity list and
 * the expense and note sessions, then wires property links and bindings before the XAML loads.
 * Most exposed properties read the current close trade through the same persistent set, so they
 * all follow whatever object that set holds. Buttons edit expenses, trading notes and sell
 * quantities in those sessions. OK validates the close trade and its expenses together and, only
 * when no errors are found, syncs the sell quantities and refreshes the session before closing.
 */
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.BusinessModel;
using PortfolioManager.BusinessModel.UserSellQuantity;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util;
using PortfolioManager.Validation.Validator.DatabaseModel;

namespace Views
{
   [ViewName( "EditCloseShareMarginTrade" )]
   public sealed partial class CloseShareMarginTradeWindow : ManagerWindowBase, IShareMarginTradeWindow, IMarginTradeWindow, ICloseTradeWindow, ITradeWindow, INotifyPropertyChanged
   {
      #region Constructors

      /// <summary>
      /// Edits a close trade already held by the given set: the open trade comes from the close
      /// trade itself, and the sell-quantity list is built against the close trade rather than an
      /// open trade.
      /// </summary>
      public CloseShareMarginTradeWindow( UserSession a_portfolioManagerWindow,
                                          IPersistentObjectSet<CloseShareMarginTradeObject> a_closeShareMarginTradeNotification )
         : base( a_portfolioManagerWindow, a_closeShareMarginTradeNotification.GetSession() )
      {
         // Built first because the sell-quantity list further down takes BusinessModelState, which
         // returns this field.
         m_businessModelState = new BusinessModelStateImpl( a_portfolioManagerWindow, Session.GetSession() );
         m_PropertyChangedLinks = new PropertyChangedLinks( RaisePropertyChanged );
         m_CloseShareMarginTradeNotification = a_closeShareMarginTradeNotification;
         // Reads through the CloseShareMarginTradeObject property, which calls Current() on the
         // set stored just above, so this line must follow that assignment.
         m_FirstOpenShareMarginTradeObject = CloseShareMarginTradeObject.FirstOpenShareMarginTradeObject;
         // The assignment strategy comes from the user's portfolio settings at construction time;
         // later changes to that setting do not reach this list.
         m_UserSellQuantitiesList = new UserSellQuantitiesList( BusinessModelState, AppSettingsStore.Instance.UserPortfolioManagementSettings.CloseTradeAssignmentStrategyType, CloseTradeBaseObject );
         m_TradeExpensesCollection = new TradeExpenseRepository( Session.GetSession(), false, CloseShareMarginTradeObject );
         m_TradingNotesCollection = new TradingNotesDataSource( Session.GetSession(), false, CloseShareMarginTradeObject );
         // Needs the expense and note sessions created on the two lines above, so it must come
         // after them.
         m_CloseShareMarginTradeChangeLogger = ClosedTradesProvider.CreateCloseTrade<CloseShareMarginTradeObject>(
                                               Session.UserObject,
                                               a_closeShareMarginTradeNotification,
                                               CloseShareMarginTradeObject,
                                               m_TradeExpensesCollection.TradeExpensesSession,
                                               m_TradingNotesCollection.TradingNotesSession );

         m_UserInterfaceState = new TradeStateHolder();
         m_CurrencyState = new TradeViewModel();

         // Copies the trade's account and currency into CurrencyState.TradeState, so
         // m_CurrencyState must already be assigned on the line above.
         TradeWindowHelpers.ApplyTradeAccountAndCurrency( CurrencyState.TradeState, TradeObject );
         TradeWindowHelpers.LinkTradeWindowProperties( m_PropertyChangedLinks, this );
         CloseTradeWindowBinder.BindSelectedInstrumentFormula( m_PropertyChangedLinks, this );
         CloseTradeWindowBinder.BindCloseTradeQuantities( m_PropertyChangedLinks, this );
         TradeWindowHelpers.ApplyShareMarginDefaultFormula( this );
         // Runs last among the setup calls, after links, bindings and the default formula are in
         // place, and reads both state objects created above.
         TradeFormStateUpdater.ApplyCurrencyConversionState( CurrencyState, UserInterfaceState );

         // Runs after every field is assigned, so anything the XAML reads while loading finds the
         // window initialised.
         InitializeComponent();
      }

      /// <summary>
      /// Closes (sells) from an open share margin trade: a new close trade is made for it in the
      /// close trades' session, and the lots to sell from are the open trade's, as the other close
      /// windows take them.
      /// </summary>
      public CloseShareMarginTradeWindow( UserSession a_portfolioManagerWindow,
                                          IObjectCollection<CloseTradeBaseObject> a_closeTrades,
                                          OpenShareMarginTradeObject a_openShareMarginTradeObject )
         : base( a_portfolioManagerWindow, a_closeTrades.GetSession() )
      {
         // The steps mirror the first constructor; the order matters for the same reasons, since
         // later lines read properties backed by fields set earlier.
         m_businessModelState = new BusinessModelStateImpl( a_portfolioManagerWindow, Session.GetSession() );
         m_PropertyChangedLinks = new PropertyChangedLinks( RaisePropertyChanged );
         // The new close trade made by CreateShareMarginClose is placed in a child collection of
         // the close trades' session, and that collection then serves as the set that Current()
         // reads from.
         m_CloseShareMarginTradeNotification = a_closeTrades.GetSession().GetChildCollection<CloseTradeBaseObject, CloseShareMarginTradeObject>(
                                               a_closeTrades, ClosedTradesProvider.CreateShareMarginClose( a_closeTrades, a_openShareMarginTradeObject ) );
         m_FirstOpenShareMarginTradeObject = a_openShareMarginTradeObject;
         // Unlike the editing constructor, the sell-quantity list here is built against the open
         // trade passed in.
         m_UserSellQuantitiesList = new UserSellQuantitiesList( BusinessModelState, AppSettingsStore.Instance.UserPortfolioManagementSettings.CloseTradeAssignmentStrategyType, a_openShareMarginTradeObject );
         m_TradeExpensesCollection = new TradeExpenseRepository( Session.GetSession(), false, CloseShareMarginTradeObject );
         m_TradingNotesCollection = new TradingNotesDataSource( Session.GetSession(), false, CloseShareMarginTradeObject );
         m_CloseShareMarginTradeChangeLogger = ClosedTradesProvider.CreateCloseTrade<CloseShareMarginTradeObject>(
                                               Session.UserObject,
                                               m_CloseShareMarginTradeNotification,
                                               CloseShareMarginTradeObject,
                                               m_TradeExpensesCollection.TradeExpensesSession,
                                               m_TradingNotesCollection.TradingNotesSession );

         m_UserInterfaceState = new TradeStateHolder();
         m_CurrencyState = new TradeViewModel();

         TradeWindowHelpers.ApplyTradeAccountAndCurrency( CurrencyState.TradeState, TradeObject );
         TradeWindowHelpers.LinkTradeWindowProperties( m_PropertyChangedLinks, this );
         CloseTradeWindowBinder.BindSelectedInstrumentFormula( m_PropertyChangedLinks, this );
         CloseTradeWindowBinder.BindCloseTradeQuantities( m_PropertyChangedLinks, this );
         TradeWindowHelpers.ApplyShareMarginDefaultFormula( this );
         TradeFormStateUpdater.ApplyCurrencyConversionState( CurrencyState, UserInterfaceState );

         InitializeComponent();
      }
      #endregion


      #region InfoPropertyProviders

      public override void InitializePropertyDependencyTree( PropertyDependencyTree<string, string> a_propertyDependencyTree )
      {
         base.InitializePropertyDependencyTree( a_propertyDependencyTree );

         // Declares the flag as depending on the selection, so a change to
         // SelectedTradeExpenseObject is also reported for IsTradeExpenseObjectSelected.
         this.PropertyChangeDependsOn( a_propertyDependencyTree, () => IsTradeExpenseObjectSelected,
                                       () => SelectedTradeExpenseObject );
      }
      #endregion


      #region Methods

      private void CancelButton_Click( object a_sender, System.Windows.RoutedEventArgs a_eventArgs )
      {
         // Only a Yes answer closes the window; any other answer leaves it open with its edits in
         // place.
         if( DXMessageBox.Show( this, ResourceStrings.Lookup( -467651953 ), ResourceStrings.Lookup( -467651917 ), MessageBoxButton.YesNo, 
                                System.Windows.MessageBoxImage.Question ) == System.Windows.MessageBoxResult.Yes )
         {
            Close();
         }
      }

      private void OkButton_Click( object a_sender, System.Windows.RoutedEventArgs a_eventArgs )
      {
         // The close trade is checked together with the user's sell quantities, so quantities
         // edited in the assignment dialog are validated here too.
         var closeShareMarginTradeObjectValidator = new CloseShareMarginTradeObjectValidator( CloseShareMarginTradeObject, UserSellQuantitiesList );
         var tradeExpenseObjectsValidator = new TradeExpenseObjectsValidator( TradeObject );

         // Errors from both validators are merged so the user sees every problem in one dialog.
         var errors = Errors.Merge( closeShareMarginTradeObjectValidator.Errors, tradeExpenseObjectsValidator.Errors );

         if( !errors.HasErrors )
         {
            // Sell quantities are written into the close trade before the session is refreshed; on
            // errors neither step runs and the window stays open.
            ClosedTradesProvider.SyncSellQuantities( CloseShareMarginTradeObject, UserSellQuantitiesList );
            Session.GetSession().Refresh();

            Close();
         }
         else
            ValidationDialogs.ShowErrors( this, errors );
      }

      private void AssignmentStrategyButton_OnClick( object a_sender, System.Windows.RoutedEventArgs a_eventArgs )
      {
         // The dialog edits the same UserSellQuantitiesList instance that OK validates and syncs,
         // so changes made there feed straight into the save.
         DialogLauncher.ShowDialogSafely( () =>
         {
            var sellQuantityWindow = new UserSellQuantitiesWindow( UserSellQuantitiesList );

            return sellQuantityWindow;
         } , this );
      }

      private void HelpButton_OnClick( object a_sender, System.Windows.RoutedEventArgs a_eventArgs )
      {
         // Hands the whole window to CloseTradeWindowBinder.SubmitCloseTrade.
         CloseTradeWindowBinder.SubmitCloseTrade( this );
      }

      private void RemoveTradeExpenseButton_OnClick( object a_sender, System.Windows.RoutedEventArgs a_eventArgs )
      {
         // Removal needs a valid selected expense and a confirmed prompt; if either check fails,
         // nothing is removed.
         if( ValidationDialogs.ValidateObject( this, SelectedTradeExpenseObject ) && ValidationDialogs.ConfirmAction( this ) )
            m_TradeExpensesCollection.TradeExpensesSession.Remove( SelectedTradeExpenseObject );
      }

      private void AddTradeExpenseButton_OnClick( object a_sender, System.Windows.RoutedEventArgs a_eventArgs )
      {
         m_TradeExpensesCollection.TradeExpensesSession.GetByKeys<TradeExpenseObject>( new object[ 0 ] );
      }

      private void AddTradingNoteButton_OnClick( object a_sender, System.Windows.RoutedEventArgs a_eventArgs )
      {
         // The notes query is taken before the dialog opens and passed to the new-note window.
         var tradingNotes = m_TradingNotesCollection.QueryTradingNotes();

         DialogLauncher.ShowDialogSafely( () => new NewTradingNoteWindow( PortfolioManagerState, tradingNotes ), this );
      }

      private void EditTradingNoteButton_OnClick( object a_sender, System.Windows.RoutedEventArgs a_eventArgs )
      {
         // Nothing happens unless the selected note passes validation.
         if( ValidationDialogs.ValidateObject( this, SelectedTradingNoteObject ) )
         {
            // The edit window works on a selection built from the selected note, not on the note
            // object itself.
            var tradingNoteSelection = m_TradingNotesCollection.BuildTradingNoteSelection( SelectedTradingNoteObject );

            DialogLauncher.ShowDialogSafely( () => new TradingNoteEditWindow( PortfolioManagerState, tradingNoteSelection ), this );
         }
      }

      private void RemoveSellQuantityTradingNote( object a_sender, System.Windows.RoutedEventArgs a_eventArgs )
      {
         // Same guard as expense removal: a valid selection and a confirmed prompt are both
         // required.
         if( ValidationDialogs.ValidateObject( this, SelectedTradingNoteObject ) && ValidationDialogs.ConfirmAction( this ) )
            m_TradingNotesCollection.TradingNotesSession.Remove( SelectedTradingNoteObject );
      }
      #endregion


      #region Properties

      /// <summary>
      /// Returns the window typed as its base class for the window interfaces it implements.
      /// </summary>
      public ManagerWindowBase This
      {
         get
         {
            return this;
         }
      }

      public IBusinessModelState BusinessModelState
      {
         get
         {
            return m_businessModelState;
         }
      }

      public TradeStateHolder UserInterfaceState
      {
         get
         {
            return m_UserInterfaceState;
         }
      }

      public TradeViewModel CurrencyState
      {
         get
         {
            return m_CurrencyState;
         }
      }

      public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects
      {
         get
         {
            // Read from the session on each access; nothing is cached here.
            return Session.GetDividends().ActiveAccountObjects;
         }
      }

      public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects
      {
         get
         {
            // Also read from the session on each access.
            return Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;
         }
      }

      public InstrumentFormulaObject SelectedInstrumentFormulaObject
      {
         get
         {
            return m_SelectedInstrumentFormulaObject;
         }
         set
         {
            // Goes through SetProperty so bound controls and linked properties are notified of the
            // change.
            SetProperty( ref m_SelectedInstrumentFormulaObject, value, () => SelectedInstrumentFormulaObject );
         }
      }

      /// <summary>
      /// The list is loaded on first access and then cached for the life of the window. It holds
      /// only formulas for the ShareMargin instrument type, and later changes in the data are not picked
      /// up.
      /// </summary>
      public ResultList<InstrumentFormulaObject> InstrumentFormulaObjects
      {
         get
         {
            // A fresh unit of work is created for this single query on the first read only.
            if( m_InstrumentFormulaObjects == null )
               m_InstrumentFormulaObjects = EnumerableExtensions.ToBufferedList( InstrumentFormulaStore.FindByInstrumentType( Session.GetSession().CreateUnitOfWork(), false,
                                                                                                                               InstrumentType.ShareMargin ) );

            return m_InstrumentFormulaObjects;
         }
      }

      public OutputFieldFormulasList OutputFieldFormulas
      {
         get
         {
            return m_OutputFieldFormulas;
         }
         set
         {
            SetProperty( ref m_OutputFieldFormulas, value, () => OutputFieldFormulas );
         }
      }

      public CloseShareMarginTradeObject CloseShareMarginTradeObject
      {
         get
         {
            // Calls Current() on each read, so this property and the close-trade views below it
            // follow whatever the set currently holds.
            return m_CloseShareMarginTradeNotification.Current();
         }
      }

      public CloseMarginTradeBaseObject CloseMarginTradeBaseObject
      {
         get
         {
            // Same object as CloseShareMarginTradeObject, exposed under the margin base type.
            return CloseShareMarginTradeObject;
         }
      }

      public CloseTradeBaseObject CloseTradeBaseObject
      {
         get
         {
            return CloseShareMarginTradeObject;
         }
      }

      public ITradeObject TradeObject
      {
         get
         {
            // Same close trade, exposed through ITradeObject for the shared trade helpers and the
            // expense validator.
            return CloseShareMarginTradeObject;
         }
      }

      public OpenShareMarginTradeObject OpenShareMarginTradeObject
      {
         get
         {
            // Fixed at construction: taken from the close trade in the editing constructor, or
            // from the argument in the closing one.
            return m_FirstOpenShareMarginTradeObject;
         }
      }

      public OpenMarginTradeBaseObject OpenMarginTradeBaseObject
      {
         get
         {
            // Same object as OpenShareMarginTradeObject, exposed under the margin base type.
            return OpenShareMarginTradeObject;
         }
      }

      public OpenTradeBaseObject OpenTradeBaseObject
      {
         get
         {
            return OpenShareMarginTradeObject;
         }
      }

      public UserSellQuantitiesList UserSellQuantitiesList
      {
         get
         {
            return m_UserSellQuantitiesList;
         }
      }

      public IObjectCollection<TradeExpenseObject> TradeExpensesSession
      {
         get
         {
            // The live expense session, so additions and removals made by the buttons show up
            // here.
            return m_TradeExpensesCollection.TradeExpensesSession;
         }
      }

      public TradeExpenseObject SelectedTradeExpenseObject
      {
         get
         {
            return m_SelectedTradeExpenseObject;
         }
         set
         {
            SetProperty( ref m_SelectedTradeExpenseObject, value, () => SelectedTradeExpenseObject );
         }
      }

      public bool IsTradeExpenseObjectSelected
      {
         get
         {
            // True exactly when an expense row is selected; the dependency set up earlier keeps
            // notifications for it in step with the selection.
            return SelectedTradeExpenseObject != null;
         }
      }

      public IObjectCollection<TradingNoteObject> TradingNotesSession
      {
         get
         {
            // The live note session, so removals made by the buttons show up here.
            return m_TradingNotesCollection.TradingNotesSession;
         }
      }

      public TradingNoteObject SelectedTradingNoteObject
      {
         get
         {
            return m_SelectedTradingNoteObject;
         }
         set
         {
            // Null when no note is selected, which the edit and remove handlers check through
            // ValidateObject before acting.
            SetProperty( ref m_SelectedTradingNoteObject, value, () => SelectedTradingNoteObject );
         }
      }
      #endregion


      #region Fields

      private InstrumentFormulaObject m_SelectedInstrumentFormulaObject;
      /// <summary>
      /// Null until InstrumentFormulaObjects is first read, then kept for the life of the window.
      /// </summary>
      private ResultList<InstrumentFormulaObject> m_InstrumentFormulaObjects;
      private OutputFieldFormulasList m_OutputFieldFormulas;

      /// <summary>
      /// The source that Current() reads the close trade from; every close-trade property goes
      /// through it.
      /// </summary>
      private readonly IPersistentObjectSet<CloseShareMarginTradeObject> m_CloseShareMarginTradeNotification;
      private readonly ModelChangeLogger<CloseShareMarginTradeObject> m_CloseShareMarginTradeChangeLogger;
      /// <summary>
      /// The open trade being sold from, set once by whichever constructor ran.
      /// </summary>
      private readonly OpenShareMarginTradeObject m_FirstOpenShareMarginTradeObject;

      private readonly PropertyChangedLinks m_PropertyChangedLinks;
      /// <summary>
      /// Returned by BusinessModelState and handed to the sell-quantity list at construction.
      /// </summary>
      private readonly IBusinessModelState m_businessModelState;
      private readonly TradeStateHolder m_UserInterfaceState;
      private readonly TradeViewModel m_CurrencyState;

      /// <summary>
      /// Shared by the assignment dialog, the validator and the sync step in OK.
      /// </summary>
      private readonly UserSellQuantitiesList m_UserSellQuantitiesList;
      private readonly TradeExpenseRepository m_TradeExpensesCollection;
      /// <summary>
      /// Null when no expense row is selected.
      /// </summary>
      private TradeExpenseObject m_SelectedTradeExpenseObject;
      private readonly TradingNotesDataSource m_TradingNotesCollection;
      private TradingNoteObject m_SelectedTradingNoteObject;
      #endregion
   }
}
