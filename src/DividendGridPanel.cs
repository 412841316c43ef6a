/*
 * Shows dividends in a grid whose columns come from a stored custom grid object. The constructor
 * creates the reload listeners, adds the ShowAll, date range and refresh bar items, links ShowAll
 * changes to the enabled state of the date range items, and subscribes to income reload messages.
 * Each load copies the live model into a working copy. LoadSourceRecords then narrows the data
 * range from that copy, finds the grid object by ID, and builds one row per loaded dividend. Each
 * cell is computed by writing the dividend's fields into the matching column's parameters.
 */
using System.Linq;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI;
using PortfolioManager.UI.ViewPanel;
using PortfolioManager.UI.ViewPanel.Grid.Basic;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Custom;
using PortfolioManager.Util;
using System.Collections.Generic;
using DevExpress.Xpf.Printing;
using PortfolioManager.Resource.Language.Culture;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

/// <summary>
/// Displays dividends in a grid with user-defined columns
/// </summary>
public sealed partial class DividendGridPanel : CustomGridPresenter<Dividend>
{
    /// <summary>
    /// The bar items are bound to originalModel, while LoadSourceRecords reads customViewModel,
    /// which OnLoadingStarted replaces from originalModel at the start of each load.
    /// </summary>
    private readonly CustomDividendGridViewPanelModel originalModel;
    private DividendGridSnapshot customViewModel;
    
    private readonly TypeSafeObjectID<CustomGridObject> customGridObjectID;

    /// <summary>
    /// Created in SetupIncomeReloadListener, which must run before SetupShowDividendsCheckbox and
    /// SubscribeIncomeReload pass these instances on.
    /// </summary>
    private WeakEventListener<MessageEventArgs> incomeReloadListener;
    private WeakEventListener<ItemClickEventArgs> incomeReloadSetListener;

    /// <inheritdoc />
    public DividendGridPanel(DocumentPanelManager documentPanelManager, UserSession userSession, TypeSafeObjectID<CustomGridObject> customGridObjectID) : base(documentPanelManager, userSession, customGridObjectID)
    {
        this.customGridObjectID = customGridObjectID;
        originalModel = new CustomDividendGridViewPanelModel();
        
        // The order matters: the listeners must exist before the refresh item and the subscription
        // use them, and the bar items must exist before OnDividendGridVariableChanged looks them
        // up by key.
        SetupIncomeReloadListener();
        SetupShowDividendsCheckbox();
        SetupPropertyChangedListeners();
        // Applies the current ShowAll value to the date range items once during construction.
        OnDividendGridVariableChanged();
        CreateJob().ViewContent = GetGrid().Grid;
        // Runs last, after the grid has become the view content, so a reload message can only
        // reach Refresh once the panel is built.
        SubscribeIncomeReload();
    }

    private void SubscribeIncomeReload()
    {
        var messenger = MessageManager.GetInstance();
        var uniqueMessageToken = GetSession();
        messenger.Subscribe(Views.MessageType.ReloadIncomes, uniqueMessageToken, incomeReloadListener, true);
    }
    
    private void SetupIncomeReloadListener()
    {
        incomeReloadListener = new WeakEventListener<MessageEventArgs>((sender, args) =>
        {
            // The message type is checked again here, so any other message delivered to this
            // listener is ignored.
            if (args.Message == Views.MessageType.ReloadIncomes) Refresh();
        });
        incomeReloadSetListener = new WeakEventListener<ItemClickEventArgs>((sender, args) => Refresh());
    }
    
    /// <summary>
    /// The ShowAll check box, the date range items that OnDividendGridVariableChanged enables only
    /// while it is off (under the keys it looks them up by) and the refresh button.
    /// </summary>
    private void SetupShowDividendsCheckbox()
    {
        AddPanelBar();
        AddShowAllBarItem(originalModel, model => model.ShowAll, nameof(indicators.Caption_ShowAll), indicators.Caption_ShowAll);
        AddDateRangeBarItems(originalModel.DateTimeRange, nameof(indicators.Caption_AllSecurities),
            nameof(indicators.Caption_DividendBalancesToShowOnlyChosenSecurity));
        AddRefreshBarItem(incomeReloadSetListener);
    }
    
    private void SetupPropertyChangedListeners()
    {
        var links = GetPropertyChangedLinks();
        links.SubscribeLazy(originalModel, model => model.ShowAll, OnDividendGridVariableChanged);
    }
    
    /// <inheritdoc />
    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();
        // The working copy is taken per load, so the filter used is the one in effect when this
        // load began.
        customViewModel = originalModel.MakeWorkingCopy();
    }

    /// <inheritdoc />
    protected override Optional<ListValuePair<CustomGridRow<Dividend>, DividendViewModel>> LoadSourceRecords()
    {
        var dataSourceRange = new BusinessModelStateImpl(GetUserSession());
        
        // With ShowAll on, the range is left as BusinessModelStateImpl creates it. With it off, a
        // valid DateTimeRange extends the range, while an invalid one only logs an error and
        // loading continues unextended.
        if (!customViewModel.GetShowAll())
        {
            if (customViewModel.GetDateTimeRange().IsValid(false))
                dataSourceRange.DataRange.ExtendRange(true, customViewModel.GetDateTimeRange());
            else LogMessage(MessageType.Error, indicators.Caption_Filter_IsInvalid);
        }

        // If no grid object matches the ID, an error is logged and no rows are built.
        if (!dataSourceRange.Session.TryGetObject(customGridObjectID, out CustomGridObject dbGridObject))
        {
            LogMessage(MessageType.Error, indicators.Caption_Darvas_NoBoxRangeIdMatch);
            return OptionFactory.GetSharedInstance();
        }

        var filtered = MakeFilteredModel(dataSourceRange, dbGridObject);
        return new ListValuePair<CustomGridRow<Dividend>, DividendViewModel>(filtered, DividendViewModel.CreateDefault());
    }
    
    private static IReadOnlyList<CustomGridRow<Dividend>> MakeFilteredModel(BusinessModelStateImpl dataSourceRange, CustomGridObject dbGridObject)
    {
        var loader = new BusinessModelLoader(dataSourceRange, dataSourceRange.Session.UserObject.CurrencyObject);
        var result = new ResultList<CustomGridRow<Dividend>>();
        var customGrids = new CustomGridBinding(dataSourceRange, dbGridObject);
        // Columns are sorted by Order once and reused for every row, so each row's values line up
        // the same way; for example, Orders 2, 0, 1 yield values in the order 0, 1, 2.
        var visibleColumnsInOrder = EnumerableExtensions.ToBufferedList(customGrids.BusinessModels.OrderBy(column => column.Order));

        for (var i = 0; i < loader.BusinessModels.Count; i++)
        {
            var model = loader.BusinessModels[i];
            var outcome = CustomModelGridConfigParameterConverter(visibleColumnsInOrder, model);
            var converted = new CustomGridRow<Dividend>(model, outcome);
            result.Add(converted);
        }

        return result;
    }
    
    private static Result<object>[] CustomModelGridConfigParameterConverter(IReadOnlyList<CustomGridColumn> gridColumns, Dividend dividend)
    {
        // results[i] always belongs to gridColumns[i].
        var results = new Result<object>[gridColumns.Count];

        for (var i = 0; i < gridColumns.Count; i++)
        {
            var customColumn = gridColumns[i];

            // The same column objects are shared by every row, so each call overwrites the
            // previous dividend's parameters; CalculatedOutput is read only after
            // EndParameterUpdate, once this dividend's fields are in place.
            customColumn.BeginParameterUpdate();
            DividendRecordWriter.WriteDividendFields(dividend, SequenceExtensions.ToSingleEnumerable(customColumn.Parameters));
            customColumn.EndParameterUpdate();

            results[i] = customColumn.CalculatedOutput;
        }

        return results;
    }
    
    private void OnDividendGridVariableChanged()
    {
        // These keys must match those passed to AddDateRangeBarItems, or the lookups below will
        // not find the items.
        const string caption = nameof(indicators.Caption_AllSecurities);
        const string caption2 = nameof(indicators.Caption_DividendBalancesToShowOnlyChosenSecurity);
        
        var allSecuritiesItem = CreateJob().BarItems[caption];
        // Reads originalModel rather than the working copy, so the items follow the check box at
        // once, without waiting for a reload.
        allSecuritiesItem.IsEnabled = !originalModel.ShowAll;
        
        var chosenSecurityItem = CreateJob().BarItems[caption2];
        chosenSecurityItem.IsEnabled = !originalModel.ShowAll;
    }
}
