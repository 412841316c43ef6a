/*
 * Grid panel that builds rows of Australian dividends, with the columns taken from a stored custom
 * grid layout. Both the reload-incomes message and the refresh bar item call Refresh. When a load
 * starts, the settings model is copied. LoadSourceRecords then works on that copy: unless ShowAll
 * is set it limits the data range, and it computes one value per ordered column for each dividend.
 */
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Custom;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

public sealed partial class AustralianDividendGridPanel : CustomGridPresenter<AustralianDividend>
{
    /// <summary>
    /// Live settings bound to the date range bar items. A change to ShowAll on it toggles whether
    /// the two output bar items are enabled.
    /// </summary>
    private readonly CustomAustralianDividendGridViewPanelModel _customGridViewPanelModel;
    /// <summary>
    /// Snapshot taken in OnLoadingStarted. LoadSourceRecords reads this copy, not the live
    /// settings.
    /// </summary>
    private DividendGridState _customWorkingViewPanelModel;
    private readonly TypeSafeObjectID<CustomGridObject> _gridLayoutId;
    private WeakEventListener<MessageEventArgs> _applicationNavigationHandler;
    private WeakEventListener<DevExpress.Xpf.Bars.ItemClickEventArgs> _refreshItemClickHandler;

    public AustralianDividendGridPanel(DocumentPanelManager panelManager, UserSession session,
        TypeSafeObjectID<CustomGridObject> gridLayoutId)
        : base(panelManager, session, gridLayoutId)
    {
        _gridLayoutId = gridLayoutId;
        _customGridViewPanelModel = new CustomAustralianDividendGridViewPanelModel();

        // The handlers must exist before SetupGridMenu hands the refresh listener to the bar and
        // before SubscribeToEvents hands over the message listener. The bar items must exist
        // before UpdateGridOutputButtonsState looks them up.
        SetupEventHandling();
        SetupGridMenu();
        SetupPropertyChangeHandling();
        UpdateGridOutputButtonsState();

        CreateJob().ViewContent = GetGrid().Grid;

        SubscribeToEvents();
    }

    private void SubscribeToEvents()
    {
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadIncomes, GetSession(), _applicationNavigationHandler, true);
    }

    private void SetupEventHandling()
    {
        _applicationNavigationHandler = new WeakEventListener<MessageEventArgs>((o, e) =>
        {
            if (e.Message == Views.MessageType.ReloadIncomes)
                Refresh();
        });

        _refreshItemClickHandler = new WeakEventListener<DevExpress.Xpf.Bars.ItemClickEventArgs>((s, e) => Refresh());
    }

    /// <summary>
    /// The date range items that UpdateGridOutputButtonsState follows and the refresh button.
    /// </summary>
    private void SetupGridMenu()
    {
        AddPanelBar();
        AddDateRangeBarItems(_customGridViewPanelModel.DateTimeRange);
        AddRefreshBarItem(_refreshItemClickHandler);
    }

    private void SetupPropertyChangeHandling()
    {
        // This only reacts to later changes of ShowAll. The constructor also calls
        // UpdateGridOutputButtonsState directly to set the starting state.
        GetPropertyChangedLinks().SubscribeLazy(_customGridViewPanelModel, x => x.ShowAll, UpdateGridOutputButtonsState);
    }

    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();

        // The copy is made at load start, so edits to the panel's settings during a load do not
        // change the query already running.
        _customWorkingViewPanelModel = _customGridViewPanelModel.MakeWorkingCopy();
    }

    protected override Optional<ListValuePair<CustomGridRow<AustralianDividend>, DividendViewModel>> LoadSourceRecords()
    {
        // The field is read once, so the whole load uses one snapshot even if a new load start
        // replaces the field.
        var customWorkingViewPanelModel = _customWorkingViewPanelModel;
        var sessionDataSource = new BusinessModelStateImpl(GetUserSession());

        if (!customWorkingViewPanelModel.GetShowAll())
        {
            // An invalid range is only logged. The load goes on with the data range unextended.
            if (customWorkingViewPanelModel.GetDateTimeRange().IsValid(false))
                sessionDataSource.DataRange.ExtendRange(true, customWorkingViewPanelModel.GetDateTimeRange());
            else
                LogMessage(MessageType.Error, "The custom grid user interface settings is invalid. It has not set any selected accounts to view.");
        }

        CustomGridObject customGridObject;
        // If the layout is missing, the load returns the shared empty optional and no rows.
        if (!sessionDataSource.Session.TryGetObject(_gridLayoutId, out customGridObject))
        {
            LogMessage(MessageType.Error, "The custom grid object doesn't exist in the database. Aborting request.");
            return OptionFactory.GetSharedInstance();
        }

        // The rows are paired with a default dividend view model.
        return new ListValuePair<CustomGridRow<AustralianDividend>, DividendViewModel>(CreateCustomGridRows(sessionDataSource, customGridObject), DividendViewModel.CreateDefault());
    }

    private static System.Collections.Generic.IReadOnlyList<CustomGridRow<AustralianDividend>> CreateCustomGridRows(BusinessModelStateImpl sessionDataSource, CustomGridObject customGridObject)
    {
        var relateModelList = new AustralianDividendsList(sessionDataSource,
            sessionDataSource.Session.UserObject.CurrencyObject);

        var list = new ResultList<CustomGridRow<AustralianDividend>>();

        var workingCustomGridContent = new CustomGridBinding(sessionDataSource, customGridObject);
        // Columns are sorted by Order and buffered once, so every row keeps the same column order.
        // For example, columns with Order 2, 0, 1 put the Order-0 column's value at index 0.
        var orderedColumnCollection =
            EnumerableExtensions.ToBufferedList(workingCustomGridContent.BusinessModels.OrderBy(x => x.Order));

        // One row is made for each dividend in the list built from this data source in the user's
        // currency.
        foreach (var relateModelObject in relateModelList.BusinessModels)
        {
            var outputValues = CreateOutputValues(orderedColumnCollection, relateModelObject);

            var relateGridRowObject = new CustomGridRow<AustralianDividend>(relateModelObject, outputValues);
            list.Add(relateGridRowObject);
        }

        return list;
    }

    private static Result<object>[] CreateOutputValues(System.Collections.Generic.IReadOnlyList<CustomGridColumn> columns,
        AustralianDividend relateModelObject)
    {
        // Index i of the result matches column i of the ordered list.
        var outputValues = new Result<object>[columns.Count];

        for (var i = 0; i < columns.Count; i++)
        {
            var customGridColumn = columns[i];
            // The same column objects serve every row. Each column's parameters are filled from
            // this dividend, and its CalculatedOutput is read right after, before the next row
            // overwrites them.
            customGridColumn.BeginParameterUpdate();
            AustralianDividendMapping.PopulateDictionaries(relateModelObject, SequenceExtensions.ToSingleEnumerable<ObservableDictionary<string, object>>(customGridColumn.Parameters));
            customGridColumn.EndParameterUpdate();
            outputValues[i] = customGridColumn.CalculatedOutput;
        }

        return outputValues;
    }

    private void UpdateGridOutputButtonsState()
    {
        var barItem = CreateJob().BarItems[ResourceStrings.Lookup(-467572055)];

        // Both output bar items are enabled only while ShowAll is off.
        barItem.IsEnabled = !_customGridViewPanelModel.ShowAll;

        CreateJob().BarItems[ResourceStrings.Lookup(-467572146)].IsEnabled = !_customGridViewPanelModel.ShowAll;
    }
}
