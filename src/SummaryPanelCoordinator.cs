/*
 * Drives a summary panel's data load. When a load starts it takes fresh working copies of the
 * summary and trade-filter settings. It then builds a business model state, fills its trade filter
 * list from those copies, and gathers the accounts, trade groups, unions and other lists into one
 * result. Once loading completes it refreshes the panel for each item in that result. Ribbon
 * handlers trigger a refresh or open the filter dialog, and a nested command opens a detail window
 * for a trade.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

public sealed partial class SummaryPanelCoordinator : SummaryView
{
  /// <summary>
  /// A load starts, so both working copies are taken again; the load then filters with the current
  /// values instead of the copies made before.
  /// </summary>
  protected override void OnLoadingStarted()
  {
    // The base method runs first, then both copies are replaced.
    base.OnLoadingStarted();
    filterSettings = summaryModel.MakeWorkingCopy();
    filterController = tradesFilterModel.MakeWorkingCopy();
  }

  protected override Optional<IEnumerable<object>> CreateLoadTask()
  {
    // ApplyFilterSettings is handed over as a callback, so it reads filterSettings at whatever
    // time the state calls it.
    var tasks = new BusinessModelStateImpl(appHost, ApplyFilterSettings);
    // The trade filters go into tasks before any list is built from it.
    ApplyTradeFilters(tasks);
    var result = new ResultList<object>();
    var tradeList = new TradesList(tasks, tasks.Session.UserObject.CurrencyObject);
    var accountList = new AccountFilter(tasks);
    var tradeGroupList = new TradeGroupCollection(tasks);
    var tradeGroupUnionList = new TradeGroupUnionFilter(tasks);
    var franankableDistributionList =
               new AustralianDividendsList(tasks, tasks.Session.UserObject.CurrencyObject);
    var businessModelLoader = new BusinessModelLoader(tasks, tasks.Session.UserObject.CurrencyObject);
    var trustDistributionList = new TrustDistributionsList(tasks, tasks.Session.UserObject.CurrencyObject);
    //Keep the open accounts only
    accountList.FilterOpenAccounts();
    //Filter the accounts with the given filter
    accountList.ApplyFilters();
    // The result keeps this order: accounts, trade list, trade groups, unions, franked list,
    // loader and trust list.
    foreach (var account in accountList.BusinessModels)
      result.Add(account);
    //Add trade list business model
    result.Add(tradeList);
    //Keep the open trade groups only
    tradeGroupList.FilterOpen();
    //Filter the trade groups with the given filter
    tradeGroupList.ApplyFilters();
    //Add the trade groups to the result list
    foreach (var businessModel in tradeGroupList.BusinessModels)
      result.Add(businessModel);
    //Keep the open trade group unions only
    tradeGroupUnionList.FilterOpen();
    //Filter the trade group union objects with the given filter
    tradeGroupUnionList.ApplyFilters();
    //Add the trade group unions the result list
    foreach (var businessModel in tradeGroupUnionList.BusinessModels)
      result.Add(businessModel);
    //Add the franked list
    result.Add(franankableDistributionList);
    //Add the loader
    result.Add(businessModelLoader);
    //Add the trust distribution list
    result.Add(trustDistributionList);
    // The dispatcher is bound to each filtered list and helper after the result is filled;
    // tradeList is not bound here.
    accountList.BindDispatcher(GetHost().GetDispatcher());
    tradeGroupList.BindDispatcher(GetHost().GetDispatcher());
    tradeGroupUnionList.BindDispatcher(GetHost().GetDispatcher());
    franankableDistributionList.BindDispatcher(GetHost().GetDispatcher());
    businessModelLoader.BindDispatcher(GetHost().GetDispatcher());
    trustDistributionList.BindDispatcher(GetHost().GetDispatcher());
    return result;
  }

  private void ApplyTradeFilters(BusinessModelStateImpl tasks)
  {
      // When ShowAll is set, nothing is added: no status or date filter, no DataRange change and
      // no filterController filters.
      if (filterSettings.GetShowAll() == false)
      {
          var tradeStatusFilter = TradeFilterCriteria.ForTradeStatus(filterSettings.GetTradeFilterMode());
          tasks.TradeFilterList.AddItem(tradeStatusFilter);

          // With an invalid range, only the error is logged. The status filter is still added and
          // the filter controller still applies its filters.
          if (filterSettings.GetDateTimeRange().IsValid(false))
          {
              var dateRangeFilter = TradeFilterCriteria.ForDataRange(filterSettings.GetDateTimeRange());
              tasks.TradeFilterList.AddItem(dateRangeFilter);
              tasks.DataRange.ExtendRange(true, filterSettings.GetDateTimeRange());
          }
          else
          {
              LogMessage(MessageType.Error, ResourceStrings.Lookup(-467571948));
          }

          filterController.ApplyFilters(tasks.TradeFilterList);
      }
  }

  protected override void OnLoadingCompleted(Optional<IEnumerable<object>> dataRefreshTask)
  {
    base.OnLoadingCompleted(dataRefreshTask);
    // With an empty Optional, the base method still runs but no items are refreshed.
    if (!dataRefreshTask.HasValue()) return;
    foreach (var businessModel in dataRefreshTask.Value)
    {
      RefreshForItem(businessModel);
    }
  }

  private void UpdateBarItemStates()
  {
    // The four ribbon items are enabled only while ShowAll is false, and CreateJob is called again
    // for each lookup.
    var showAllItemsInRibbon = CreateJob().BarItems[ResourceStrings.Lookup(-467572718)];
    showAllItemsInRibbon.IsEnabled = !summaryModel.ShowAll;
    CreateJob().BarItems[ResourceStrings.Lookup(-467572055)].IsEnabled = !summaryModel.ShowAll;
    CreateJob().BarItems[ResourceStrings.Lookup(-467572146)].IsEnabled = !summaryModel.ShowAll;
    CreateJob().BarItems[ResourceStrings.Lookup(-467572281)].IsEnabled = !summaryModel.ShowAll;
  }

  private void RefreshView()
  {
    Refresh();
  }

  private void OnRefreshClick(object sender, ItemClickEventArgs e)
  {
    Refresh();
  }

  private void OnFilterClick(object sender, ItemClickEventArgs e)
  {
    // The window is created inside the lambda passed to ShowDialogSafely. It gets
    // tradesFilterModel itself, not the working copy, so its changes take effect at the next load,
    // when OnLoadingStarted copies the model again.
    DialogLauncher.ShowDialogSafely(() =>
    {
      var userId = appHost.GetUserId();
      var window = new SelectTradeFilterWindow(userId, tradesFilterModel);
      return window;
    }, GetHost().GetOwnerWindow());
  }

  /// <summary>
  /// Packs this, the callback and the list, then hands them with both type arguments to the invoker
  /// under a string key.
  /// </summary>
  private void InvokeLoadMethod<BusinessModelListT, BusinessModelT>(TypedCallback<BusinessModelListT> changedMethod, BusinessModelListT list) 
    where BusinessModelListT : FilterableBusinessModelList<BusinessModelT> 
    where BusinessModelT : IBusinessModelMember
  {
    var arguments = new object[] { this, changedMethod, list };
    var typeArguments = new Type[] { typeof(BusinessModelListT), typeof(BusinessModelT) };
    ResourceProvider.GetInvoker().InvokeGeneric(ResourceProvider.GetTarget(), "da6IkeX>$D", arguments, typeArguments, null, null);
  }

  /// <summary>
  /// Works like InvokeLoadMethod, but with a single type argument and one business model.
  /// </summary>
  private void InvokeLoadMethod2<T>(TypedCallback<T> changedMethod, T businessModel)
    where T : class, IBusinessModelMember
  {
    var arguments = new object[] { this, changedMethod, businessModel };
    var typeArguments = new Type[] { typeof(T) };
    ResourceProvider.GetInvoker().InvokeGeneric(ResourceProvider.GetTarget(), "da6IkeV)P_", arguments, typeArguments, null, null);
  }

  private void ApplyFilterSettings(DefaultTradeOptions options)
  {
    options.SetTickerQuotesType(filterSettings.GetTickerQuotesType());
  }

  /// <summary>
  /// Always executable. The parameter is cast to TradeBase inside the factory lambda, so a
  /// parameter of another type fails when the window is created.
  /// </summary>
  private sealed class OpenWindowCommand : ICommand
  {
    private readonly Window owner;

    public OpenWindowCommand(Window owner)
    {
      this.owner = owner;
    }

    public void Execute(object parameter)
    {
      DialogLauncher.ShowWindowSafely(() => new TradeDetailWindow((TradeBase)parameter), owner);
    }

    public bool CanExecute(object parameter)
    {
      return true;
    }

    /// <summary>
    /// Raises CanExecuteChanged with the sender and arguments it receives, if any handler is
    /// attached.
    /// </summary>
    private void RaiseCanExecuteChanged(object sender, EventArgs e)
    {
      var handler = CanExecuteChanged;
      if (handler != null)
      {
        handler(sender, e);
      }
    }

    public event EventHandler CanExecuteChanged;
  }
}
