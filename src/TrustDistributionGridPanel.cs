/*
 * Custom grid panel that lists trust distributions, one row per distribution with one value per
 * configured column. The constructor sets up listeners and bar items, links ShowAll to the enabled
 * state of two bar items, and subscribes to ReloadIncomes messages, so either that message or the
 * refresh bar item reloads the grid. Each load snapshots the panel model first. LoadSourceRecords
 * then narrows the business model state to the snapshot's date range unless ShowAll is set, looks
 * up the grid definition, and builds the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DevExpress.Xpf.Bars;

using PortfolioManager.Collection.BindingList;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Custom;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

public sealed partial class TrustDistributionGridPanel : CustomGridPresenter<TrustDistribution>
{
    /// <summary>
    /// Holds the live panel settings, ShowAll and the date range, that the bar items edit. Loads
    /// read the snapshot in workingCopy instead.
    /// </summary>
    private readonly CustomTrustDistributionGridViewPanelModel model;
    /// <summary>
    /// Stays null until OnLoadingStarted first runs, yet LoadSourceRecords dereferences it.
    /// </summary>
    private TrustDistributionSnapshot workingCopy;
    private readonly TypeSafeObjectID<CustomGridObject> customTrustDistributionGridObjectTypeSafeObjectId;

    /// <summary>
    /// Both listeners are created in InitializeWeakEventListeners, which must run before
    /// InitializeBarItemListeners and AddListeners hand them out.
    /// </summary>
    private WeakEventListener<MessageEventArgs> reloadListener;
    private WeakEventListener<ItemClickEventArgs> showAllItemClickEventListener;

    public TrustDistributionGridPanel(DocumentPanelManager documentPanelManager, UserSession userSession, TypeSafeObjectID<CustomGridObject> customTrustDistributionGridObjectTOID) : base(documentPanelManager, userSession, customTrustDistributionGridObjectTOID)
    {
        this.customTrustDistributionGridObjectTypeSafeObjectId = customTrustDistributionGridObjectTOID;
        model = new CustomTrustDistributionGridViewPanelModel();
        InitializeWeakEventListeners();
        InitializeBarItemListeners();
        InitializePropertyChangedLinks();
        UpdateCaption();
        CreateJob().ViewContent = GetGrid().Grid;

        // The subscription is made only after reloadListener exists, and it is tied to this
        // panel's session.
        AddListeners();
    }

    private void AddListeners()
    {
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadIncomes, GetSession(), reloadListener, true);
    }

    private void InitializeWeakEventListeners()
    {
        reloadListener = new WeakEventListener<MessageEventArgs>((sender, e) => 
        {
            // The message type is checked again, so any other message reaching this listener is
            // ignored.
            if (e.Message == Views.MessageType.ReloadIncomes)
            {
                Refresh();
            }
        });

        // Any click from the refresh bar item reloads the grid, whatever the sender.
        showAllItemClickEventListener = new WeakEventListener<ItemClickEventArgs>((sender, e) =>
        {
            Refresh();
        });
    }

    /// <summary>
    /// The date range items that UpdateCaption follows and the reload button.
    /// </summary>
    private void InitializeBarItemListeners()
    {
        AddPanelBar();
        AddDateRangeBarItems(model.DateTimeRange);
        AddRefreshBarItem(showAllItemClickEventListener);
    }

    private void InitializePropertyChangedLinks()
    {
        // Whenever model.ShowAll changes, UpdateCaption updates the enabled state of the related
        // bar items.
        GetPropertyChangedLinks().SubscribeLazy(model, model => model.ShowAll, UpdateCaption);
    }

    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();
        // The snapshot is taken after the base refresh. LoadSourceRecords reads workingCopy, so it sees
        // ShowAll and the date range as they were at refresh time.
        workingCopy = model.MakeWorkingCopy();
    }

    protected override Optional<ListValuePair<CustomGridRow<TrustDistribution>, DividendViewModel>> LoadSourceRecords()
    {
        var scope = new BusinessModelStateImpl(GetUserSession());

        // With ShowAll off, the snapshot's date range is added to the state's data range. With
        // ShowAll on, no range restriction is applied.
        if (!workingCopy.GetShowAll())
        {
            if (workingCopy.GetDateTimeRange().IsValid(false))
            {
                scope.DataRange.ExtendRange(true, workingCopy.GetDateTimeRange()); //not so nice hack for working copy yearMonth list filtering
            }
            else
            {
                // An invalid range is only logged, and the load goes on without a range
                // restriction.
                LogMessage(MessageType.Error, "Filtter ülesütése is kirim hatoságp boldt!");
            }
        }

        // The grid definition is looked up by ID on every load. If it cannot be found, an error is
        // logged and an empty option is returned instead of rows.
        if (!scope.Session.TryGetObject(customTrustDistributionGridObjectTypeSafeObjectId, out CustomGridObject customTrustDistributionGridObject))
        {
            LogMessage(MessageType.Error, "Incomes grid king zámoj boldt abi!");

            return OptionFactory.GetSharedInstance();
        }

        // The rows are paired with a default DividendViewModel.
        return new ListValuePair<CustomGridRow<TrustDistribution>, DividendViewModel>(GetRowDatas(scope, customTrustDistributionGridObject), DividendViewModel.CreateDefault());
    }

    private static IReadOnlyList<CustomGridRow<TrustDistribution>> GetRowDatas(BusinessModelStateImpl scope, CustomGridObject gridGridObject)
    {
        var trustFundDividendList = new TrustDistributionsList(scope, scope.Session.UserObject.CurrencyObject);

        var result = new ResultList<CustomGridRow<TrustDistribution>>();

        var cgc = new CustomGridBinding(scope, gridGridObject);

        // Sorting the columns by Order once gives every row's value array the same column
        // positions.
        var customGridColumellistSorted = cgc.BusinessModels.OrderBy(x => x.Order).ToBufferedList();

        // Produces one row per distribution, kept in the list's order.
        for (var index = 0; index < trustFundDividendList.BusinessModels.Count; index++)
        {
            var td = trustFundDividendList.BusinessModels[index];

            var columeValueList = GetColumnValues(customGridColumellistSorted, td); 

            var rd = new CustomGridRow<TrustDistribution>(td, columeValueList);
            result.Add(rd);
        }

        return result;
    }

    /// <summary>
    /// Returns one result per column, in the given order. For each column, the distribution is
    /// exported into its parameters between BeginParameterUpdate and EndParameterUpdate, and
    /// CalculatedOutput is read afterwards. With 3 columns and 10 distributions, for example, the
    /// export runs 30 times.
    /// </summary>
    static Result<object>[] GetColumnValues(IReadOnlyList<CustomGridColumn> customGridColumnList, TrustDistribution businessModel)
    {
        var result = new Result<object>[customGridColumnList.Count];

        for (var index = 0; index < customGridColumnList.Count; index++)
        {
            var column = customGridColumnList[index];
            column.BeginParameterUpdate();
            TrustDistributionExporter.ExportTrustDistributions(businessModel, column.Parameters.ToSingleEnumerable());
            column.EndParameterUpdate();
            result[index] = column.CalculatedOutput;
        }

        return result;
    }


    /// <summary>
    /// Looks up two bar items by resource-string keys and enables them only while ShowAll is off.
    /// When ShowAll is true, both are disabled.
    /// </summary>
    private void UpdateCaption()
    {
        var showAllBarItem = CreateJob().BarItems[ResourceStrings.Lookup(-467572055)];
        showAllBarItem.IsEnabled = !model.ShowAll;

        CreateJob().BarItems[ResourceStrings.Lookup(-467572146)].IsEnabled = !model.ShowAll;
    }
}
