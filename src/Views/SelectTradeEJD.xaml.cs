/*
 * Lets the user pick a ticker, lists that ticker's open trades and opens the matching close-trade
 * dialog for the chosen trade. Tickers are loaded once in the constructor. A change to
 * SelectedTickerBaseObject is linked to RefreshOpenTrades, which reloads OpenTradeBaseObjects.
 * onEditTrade resolves the selected trade through a new UserDataHolder and picks a dialog by the
 * trade's runtime type. It then reloads the trade list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

namespace Views
{
  [ViewName("SelectTrade")]
  public sealed partial class CloseTradeWindow : GenericXamlDialog
  {
    private readonly PropertyChangedLinker.PropertyChangedLinks propLinks;
    private TickerBaseObject selectedTickerObject;
    /// <summary>
    /// Starts empty rather than null, so bindings see an empty list before any ticker is selected.
    /// </summary>
    private IEnumerable<OpenTradeBaseObject> openTradeBaseObjects = Enumerable.Empty<OpenTradeBaseObject>();
    private OpenTradeBaseObject selectedOpenTradeObject;

    public TickerBaseObject SelectedTickerBaseObject
    {
      get => selectedTickerObject;
      set => SetProperty(ref selectedTickerObject, value, () => Get(() => SelectedTickerBaseObject));
    }

    readonly IEnumerable<TickerBaseObject> tickerBaseObjects;

    public IEnumerable<OpenTradeBaseObject> OpenTradeBaseObjects
    {
      get => openTradeBaseObjects;
      set => SetProperty(ref openTradeBaseObjects, value, () => Get(() => OpenTradeBaseObjects));
    }

    public OpenTradeBaseObject SelectedOpenTradeBaseObject
    {
      get => selectedOpenTradeObject;
      set => SetProperty(ref selectedOpenTradeObject, value, () => Get(() => SelectedOpenTradeBaseObject));
    }

    /// <summary>
    /// The ticker objects to select
    /// </summary>
    public IEnumerable<TickerBaseObject> TickerBaseObjects => tickerBaseObjects;

    public CloseTradeWindow(UserSession appState)
      : base(appState, true)
    {
      // Loaded once per window; later ticker changes elsewhere are not picked up while the dialog
      // is open.
      tickerBaseObjects = Session.GetEvents().GetTickers(false);

      propLinks = new PropertyChangedLinker.PropertyChangedLinks(RaisePropertyChanged);

      // Registered before InitializeComponent, so selections made once the view is built already
      // trigger the reload.
      propLinks.SubscribeLazy(this, t => t.SelectedTickerBaseObject, () => RefreshOpenTrades());

      InitializeComponent();
    }

    /// <summary>
    /// Edit the selected trade 
    /// </summary>
    private void onEditTrade(object _, RoutedEventArgs __)
    {
      OpenShareTradeObject openShareTradeObject = null;
      if (SelectedTickerBaseObject != null)
      {
        if (SelectedOpenTradeBaseObject != null)
        {
          var userData = new UserDataHolder(PortfolioManagerState.GetUserId(), false, false);
          // The grid item is looked up again in user data, and the resolved object, not the grid
          // item, is passed to the close dialogs; a missing entry aborts with a BusinessException.
          if (!userData.TryGetObject<OpenTradeBaseObject>(SelectedOpenTradeBaseObject, out OpenTradeBaseObject selectedTradeObject))
          {
            throw new BusinessException($"{nameof(OpenShareTradeObject)} not found in Adhoc Data.");
          }

          // Branches are tested in order and the first match wins, so a type matching an earlier
          // check never reaches a later one.
          openShareTradeObject = selectedTradeObject as OpenShareTradeObject;
          if (openShareTradeObject != null)
          {
            DialogLauncher.ShowDialogSafely(() => new CloseShareTradeWindow(PortfolioManagerState, userData.GetGroups().GetClosedTrades(), openShareTradeObject), this);
          }
          else if (selectedTradeObject is OpenShareMarginTradeObject openShareMarginTradeObject)
          {
            DialogLauncher.ShowDialogSafely(() => new CloseShareMarginTradeWindow(PortfolioManagerState, userData.GetGroups().GetClosedTrades(), openShareMarginTradeObject), this);
          }
          else if (selectedTradeObject is OpenFuturesTradeObject openFuturesTradeObject)
          {
            DialogLauncher.ShowDialogSafely(() => new NewCloseFuturesTradeWindow(PortfolioManagerState, userData.GetGroups().GetClosedTrades(), openFuturesTradeObject), this);
          }
          else if (selectedTradeObject is OpenForexTradeObject openForexTradeObject)
          {
            DialogLauncher.ShowDialogSafely(() => new NewCloseForexTradeWindow(PortfolioManagerState, userData.GetGroups().GetClosedTrades(), openForexTradeObject), this);
          }
          else
          {
            throw new Exception($"Ticker type '{SelectedOpenTradeBaseObject.GetType()}' not recognized.");
          }

          // Reached only after a dialog branch; it reloads the same ticker's open trades so the
          // list reflects anything the close dialog changed.
          RefreshOpenTrades();
        }
        else
        {
          // Both checks only show a message and return without refreshing, so the current lists
          // stay as they are.
          DevExpress.Xpf.Core.DXMessageBox.Show(this, "Please select a trade to update", "No trade selected.",
            MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      else
      {
        DevExpress.Xpf.Core.DXMessageBox.Show(this, "Please select a ticker to update", "No ticker selected.",
          MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    /// <summary>
    /// Close the window
    /// </summary>
    void OnClose(object _, RoutedEventArgs __) => Close();

    /// <summary>
    /// Refresh the open trades based on the selected Ticker
    /// </summary>
    private void RefreshOpenTrades()
    {
      // Assigning through the property setter replaces the whole collection and raises the change
      // notification the bound list needs.
      OpenTradeBaseObjects = OpenTradeQueries.GetTickerOpenTrades(false, Session.UserObject, SelectedTickerBaseObject);
    }
  }
}
