/*
 * View model for editing the saved values attached to an alert, currency conversion map, custom
 * grid, instrument formula or brokerage formula. Each public constructor finds its target object
 * in the session by typed ID. If the object is missing, the constructor throws a
 * BusinessException. Otherwise it builds an ordered list of titled groups, each wrapping a
 * SavedValueCollection for the current user. The view binds to those groups, to the session lookup
 * lists exposed as properties, and to the OK and Cancel commands. OK validates every group
 * together and closes only when nothing fails.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel.Formula;

public sealed class SavedValueEditor : PortfolioViewModelBase<IObjectTreeHost>
{
    #region Members

    /// <summary>
    /// Assigned exactly once, by whichever public constructor ran; one entry per category shown in
    /// the editor, in the order the builder added them.
    /// </summary>
    private readonly ObservableRangeCollection<CategorizedValue<SavedValueCollection>> categorisedSavedValues;
    private readonly ICommand okCommand;
    private readonly ICommand cancelCommand;

    #endregion

    #region Constructor

    /// <summary>
    /// Wires the two commands for all public constructors, which chain to it before looking up
    /// their target. It leaves categorisedSavedValues unset, which is why it stays private.
    /// </summary>
    private SavedValueEditor(IObjectTreeHost host, UserSession session) : base(host, session, false, false) 
    {
        okCommand = new RelayCommand(SaveChanges);
        // Cancel only closes the window; it neither validates nor refreshes the session.
        cancelCommand = new RelayCommand(() => View.CloseWindow());
    }

    public SavedValueEditor(IObjectTreeHost host, UserSession session, TypeSafeObjectID<AlertObject> objectId) : this(host, session)
    {
        AlertObject alert;
        // When the lookup fails the constructor throws before categorisedSavedValues is assigned,
        // so no half-built editor is returned.
        if (!Session.TryGetObject(objectId, out alert))
            throw new BusinessException(ResourceStrings.Lookup(-467480294));

        categorisedSavedValues = CreateSavedValues(Session.UserObject, alert);
    }

    public SavedValueEditor(IObjectTreeHost host, UserSession session, TypeSafeObjectID<CurrencyConversionMapObject> objectId) : this(host, session)
    {
        CurrencyConversionMapObject conversionMap;
        if (!Session.TryGetObject(objectId, out conversionMap))
            throw new BusinessException(ResourceStrings.Lookup(-467480265));

        categorisedSavedValues = CreateSavedValues(Session.UserObject, conversionMap);
    }

    public SavedValueEditor(IObjectTreeHost host, UserSession session, TypeSafeObjectID<CustomGridObject> objectId) : this(host, session)
    {
        CustomGridObject customGrid;
        if (!Session.TryGetObject(objectId, out customGrid))
            throw new BusinessException(ResourceStrings.Lookup(-467478800));

        categorisedSavedValues = CreateSavedValues(Session.UserObject, customGrid);
    }

    public SavedValueEditor(IObjectTreeHost host, UserSession session, TypeSafeObjectID<InstrumentFormulaObject> objectId) : this(host, session)
    {
        InstrumentFormulaObject instrumentFormula;
        if (!Session.TryGetObject(objectId, out instrumentFormula))
            throw new BusinessException(ResourceStrings.Lookup(-467478874));

        categorisedSavedValues = CreateSavedValues(Session.UserObject, instrumentFormula);
    }

    public SavedValueEditor(IObjectTreeHost host, UserSession session, TypeSafeObjectID<BrokerageFormulaObject> objectId) : this(host, session)
    {
        BrokerageFormulaObject brokerageFormula;
        if (!Session.TryGetObject(objectId, out brokerageFormula))
            throw new BusinessException(ResourceStrings.Lookup(-467478929));

        categorisedSavedValues = CreateSavedValues(Session.UserObject, brokerageFormula);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Returns the same instance built at construction, so the view and SaveChanges see the same
    /// groups.
    /// </summary>
    public ObservableRangeCollection<CategorizedValue<SavedValueCollection>> CategorisedSavedValuesCollection => categorisedSavedValues;

    /// <summary>
    /// This and the lookup properties below query the session on every read instead of caching a
    /// list.
    /// </summary>
    public ReadOnlyCustomBindingList<AccountObject> AccountObjects => Session.GetDividends().ActiveAccountObjects;

    public ReadOnlyCustomBindingList<WatchListObject> WatchListObjects => Session.GetCurrencies().GetWatchLists().DatabaseModelObjectCollection;

    public ReadOnlyCustomBindingList<TradeGroupObject> TradeGroupObjects => Session.GetTaxLots().ActiveTradeGroupObjects;

    public ReadOnlyCustomBindingList<TradeGroupUnionObject> TradeGroupUnionObjects => Session.GetTradeGroupUnionController().ActiveTradeGroupUnionObjects;

    public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

    public ReadOnlyCustomBindingList<TickerBaseObject> TickerBaseObjects => Session.GetTickerCache().GetTickers().DatabaseModelObjectCollection;

    public ICommand OkCommand => okCommand;

    public ICommand CancelCommand => cancelCommand;

    #endregion

    #region Private Method

    /// <summary>
    /// Validates all groups in one pass. The session is refreshed and the window closed only when
    /// the validator reports no errors. On any error the window stays open and the errors are shown
    /// through the view's dialog service.
    /// </summary>
    private void SaveChanges()
    {
        SavedValueObjectsValidator validator = new SavedValueObjectsValidator(CategorisedSavedValuesCollection);
        if (!validator.Errors.HasErrors)
        {
            // Refresh runs before CloseWindow, so the session is already updated when the window
            // goes away.
            Session.GetSession().Refresh();
            View.CloseWindow();
        }
        else
            EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors);
    }

    /// <summary>
    /// Gives an alert exactly two groups, condition values first and message values second. Both
    /// wrap the same alert and differ only in the ValidationItemKind passed in.
    /// </summary>
    private static ObservableRangeCollection<CategorizedValue<SavedValueCollection>> CreateSavedValues(UserObject user, AlertObject alert)
    {
        ObservableRangeCollection<CategorizedValue<SavedValueCollection>> result = new ObservableRangeCollection<CategorizedValue<SavedValueCollection>>();
        SavedValueCollection conditionValues = new SavedValueCollection(user, alert, ValidationItemKind.Condition);
        CategorizedValue<SavedValueCollection> item = new CategorizedValue<SavedValueCollection>(ResourceStrings.Lookup(-467479017), conditionValues);
        result.Add(item);
        SavedValueCollection messageValues = new SavedValueCollection(user, alert, ValidationItemKind.Message);
        item = new CategorizedValue<SavedValueCollection>(ResourceStrings.Lookup(-467478977), messageValues);
        result.Add(item);
        return result;
    }

    /// <summary>
    /// Gives a conversion map a single group. Its title is a resource format string with the source
    /// currency code as argument {0} and the target code as {1}.
    /// </summary>
    private static ObservableRangeCollection<CategorizedValue<SavedValueCollection>> CreateSavedValues(UserObject user, CurrencyConversionMapObject conversionMap)
    {
        ObservableRangeCollection<CategorizedValue<SavedValueCollection>> result = new ObservableRangeCollection<CategorizedValue<SavedValueCollection>>();
        SavedValueCollection values = new SavedValueCollection(user, conversionMap);
        CategorizedValue<SavedValueCollection> item = new CategorizedValue<SavedValueCollection>(string.Format(ResourceStrings.Lookup(-467521970), conversionMap.SourceCurrencyObject.Code, conversionMap.TargetCurrencyObject.Code), values);
        result.Add(item);
        return result;
    } 

    /// <summary>
    /// One group per column, in the grid's column order and titled with the column name. A grid
    /// with no columns yields an empty list. Two columns with the same name give two separate
    /// groups with identical titles.
    /// </summary>
    private static ObservableRangeCollection<CategorizedValue<SavedValueCollection>> CreateSavedValues(UserObject user, CustomGridObject customGrid)
    {
        ObservableRangeCollection<CategorizedValue<SavedValueCollection>> result = new ObservableRangeCollection<CategorizedValue<SavedValueCollection>>();
        foreach (CustomGridColumnObject column in customGrid.CustomGridColumnObjects)
        {
            SavedValueCollection values = new SavedValueCollection(user, column);
            CategorizedValue<SavedValueCollection> item = new CategorizedValue<SavedValueCollection>(column.Name, values);
            result.Add(item);
        }
        return result;
    }

    /// <summary>
    /// Same pattern as the custom grid: one group per output field, titled with the field name, and
    /// an empty list when there are none.
    /// </summary>
    private static ObservableRangeCollection<CategorizedValue<SavedValueCollection>> CreateSavedValues(UserObject user, InstrumentFormulaObject instrumentFormula)
    {
        ObservableRangeCollection<CategorizedValue<SavedValueCollection>> result = new ObservableRangeCollection<CategorizedValue<SavedValueCollection>>();
        foreach (OutputFieldFormulaObject outputField in instrumentFormula.OutputFieldFormulaObjects)
        {
            SavedValueCollection values = new SavedValueCollection(user, outputField);
            CategorizedValue<SavedValueCollection> item = new CategorizedValue<SavedValueCollection>(outputField.Name, values);
            result.Add(item);
        }
        return result;
    }

    /// <summary>
    /// One group per trade expense, titled with its name; a brokerage formula with no trade
    /// expenses yields no groups.
    /// </summary>
    private static ObservableRangeCollection<CategorizedValue<SavedValueCollection>> CreateSavedValues(UserObject user, BrokerageFormulaObject brokerageFormula)
    {
        ObservableRangeCollection<CategorizedValue<SavedValueCollection>> result = new ObservableRangeCollection<CategorizedValue<SavedValueCollection>>();
        foreach (TradeExpenseFormulaObject tradeExpense in brokerageFormula.TradeExpenseFormulaObjects)
        {
            SavedValueCollection values = new SavedValueCollection(user, tradeExpense);
            CategorizedValue<SavedValueCollection> item = new CategorizedValue<SavedValueCollection>(tradeExpense.Name, values);
            result.Add(item);
        }
        return result;
    }

    #endregion
}
