/*
 * Builds a scrolling list of per-record action views for pending trades, trade expenses, dividends
 * and trust distributions, and carries out the confirm, remove and edit actions their buttons
 * start. The constructor parses a XAML ScrollViewer whose inner ItemsControl is bound to one list,
 * then fills a type-keyed table of view factories. Derived code calls AddItemView for each loaded
 * record; the record's exact runtime type picks a factory that creates a view and wires its named
 * buttons to click handlers. Each handler casts the captured record, takes its typed id and calls
 * an action method. That method opens a fresh UserDataHolder for the current user, looks the
 * record up and either changes and refreshes the session, opens an edit dialog, or logs an error
 * with the id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

/// <summary>
/// Loads items as IEnumerable&lt;object&gt; through the async base class and turns each item into a
/// FrameworkElement shown inside a ScrollViewer. It keeps no per-item state beyond the views and
/// their click handlers.
/// </summary>
public abstract class ViewModelBase : AsyncViewModelBase<IEnumerable<object>>
{
    /// <summary>
    /// Session passed to the constructor; action methods read the user id from it and pass it to
    /// every edit dialog.
    /// </summary>
    private readonly UserSession _model;
    /// <summary>
    /// The same list instance is set as the ItemsSource of the parsed ItemsControl, so adding or
    /// clearing views here is what changes the displayed content.
    /// </summary>
    private readonly ProxyList<FrameworkElement> _contentItems;
    /// <summary>
    /// Keyed by exact runtime type. A record whose type has no entry is skipped by AddItemView,
    /// even when its base type has one.
    /// </summary>
    private readonly Dictionary<Type,Func<Object,FrameworkElement>> _browserDictionary;

    /// <summary>
    /// The view content is built and attached before _model is set, which works because
    /// PopulateScrollViewer is static and uses only _contentItems. InitialiseMethods must finish
    /// before any AddItemView call, or every item would be dropped.
    /// </summary>
    protected ViewModelBase(DocumentPanelManager desktop, UserSession model) : base(desktop, model.BackgroundTaskQueue)
    {
        _browserDictionary = new Dictionary<Type,Func<Object,FrameworkElement>>();
        _contentItems = new ProxyList<FrameworkElement>();
        CreateJob().ViewContent = PopulateScrollViewer(_contentItems);
        _model = model;
        InitialiseMethods();
    }

    protected UserSession GetMainContext()
    {
        return _model;
    }

    /// <summary>
    /// Parses XAML from a resource string into a ScrollViewer and binds the element named
    /// "dxgContainer" to itemSource. The XAML must have a ScrollViewer root and an ItemsControl
    /// with that name; a different root makes the cast throw, and a missing name makes FindName
    /// return null so setting ItemsSource throws.
    /// </summary>
    private static ScrollViewer PopulateScrollViewer(IList itemSource)
    {
        // Mapping the empty prefix to the WPF presentation namespace lets unprefixed element names
        // in the resource XAML resolve to WPF controls.
        var parserContext = new ParserContext();
        string s = ResourceStrings.Lookup(-467551091);
        parserContext.XmlnsDictionary.Add(string.Empty, "http://schemas.microsoft.com/winfx/2006/xaml/presentation"); // Default xmlns
        var ms = new MemoryStream(Encoding.UTF8.GetBytes(s));

        ScrollViewer scWin;

        // Parse the XAML to instantiate a ScrollViewer instance
        // ("using" statement will guarantee the MemoryStream gets closed as soon as "ms" goes out of scope...)
        using (ms)
        {
            // XamlReader.Load reads the whole stream while building the tree, so the stream can be
            // disposed right after.
            scWin = (ScrollViewer)XamlReader.Load(ms, parserContext);
        }

        // Now get a ref to an element in the parsed output...
        var itemsCon = ((ItemsControl)scWin.FindName("dxgContainer"));
        itemsCon.ItemsSource = itemSource;

        return scWin;
    }

    /// <summary>
    /// Registers one view factory per record type. Dictionary.Add throws on a duplicate key, so
    /// each type may appear once. Open trades get confirm, remove and edit buttons through the
    /// open-trade helpers, close trades through the close-trade helpers, and dividends and
    /// distributions through their own helpers.
    /// </summary>
    private void InitialiseMethods()
    {
        _browserDictionary.Add(typeof(OpenShareTradeObject), GetOpenShareTradeObjectDataBrowser);
        _browserDictionary.Add(typeof(OpenShareMarginTradeObject), GetOpenShareMarginTradeObjectDataBrowser);
        // Futures and forex open trades use the same view type as open share trades. Their
        // handlers cast to OpenTradeBaseObject, so these types must derive from it or a click
        // throws InvalidCastException.
        _browserDictionary.Add(typeof(OpenFuturesTradeObject), (object obj) => {
            var returnFEl = new PlainTickerWindow();
            returnFEl.DataContext = obj;
            BeginConfirmOpenTrade(obj, returnFEl);
            BeginRemoveOpenTrade(obj, returnFEl);
            BeginEditOpenTrade(obj, returnFEl);
            return returnFEl;
        });
        _browserDictionary.Add(typeof(OpenForexTradeObject), (object obj) => {
            var returnFEl = new PlainTickerWindow();
            returnFEl.DataContext = obj;
            BeginConfirmOpenTrade(obj, returnFEl);
            BeginRemoveOpenTrade(obj, returnFEl);
            BeginEditOpenTrade(obj, returnFEl);
            return returnFEl;
        });
        _browserDictionary.Add(typeof(CloseShareTradeObject), GetCloseShareTradeObjectDataBrowser);
        // Close share margin trades use the same view type as close share trades. Each close-trade
        // factory relies on the record deriving from CloseTradeBaseObject, the type the close
        // handlers cast to.
        _browserDictionary.Add(typeof(CloseShareMarginTradeObject), (object obj) => {
            var returnFEl = new ActionDialog();
            returnFEl.DataContext = obj;
            BeginConfirmCloseTrade(obj, returnFEl);
            BeginRemoveCloseTrade(obj, returnFEl);
            BeginEditCloseTrade(obj, returnFEl);
            return returnFEl;
        });
        _browserDictionary.Add(typeof(CloseFuturesTradeObject), (object obj) => {
            var returnFEl = new ThreeButtonDialog();
            returnFEl.DataContext = obj;
            BeginConfirmCloseTrade(obj, returnFEl);
            BeginRemoveCloseTrade(obj, returnFEl);
            BeginEditCloseTrade(obj, returnFEl);
            return returnFEl;
        });
        _browserDictionary.Add(typeof(CloseForexTradeObject), (object obj) => {
            var returnFEl = new NavigationButtonsView();
            returnFEl.DataContext = obj;
            BeginConfirmCloseTrade(obj, returnFEl);
            BeginRemoveCloseTrade(obj, returnFEl);
            BeginEditCloseTrade(obj, returnFEl);
            return returnFEl;
        });

        // A trade expense view gets only a confirm button and an edit button, which edits the
        // owning trade; no remove handler is wired for expenses.
        _browserDictionary.Add(typeof(TradeExpenseObject), (object obj) => {
            var returnFEl = new ButtonPairControl();
            returnFEl.DataContext = obj;
            BeginConfirmTradeExpense(obj, returnFEl);
            BeginEditTradeExpenseOwner(obj, returnFEl);
            return returnFEl;
        });

        _browserDictionary.Add(typeof(AustralianDividendObject), GetAustralianDividendObjectDataBrowser);
        _browserDictionary.Add(typeof(DividendObject), GetDividendObjectDataBrowser);
        _browserDictionary.Add(typeof(TrustDistributionObject), (object obj) =>
        {
            var returnFEl = new ActionButtonsView();
            returnFEl.DataContext = obj;
            BeginConfirmTrustDistribution(obj, returnFEl);
            BeginRemoveTrustDistribution(obj, returnFEl);
            BeginEditTrustDistribution(obj, returnFEl);
            return returnFEl;
        });
    }

    /// <summary>
    /// Emptying the list at the start of each load keeps views from an earlier load from staying
    /// next to the new ones.
    /// </summary>
    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();

        _contentItems.Clear();
    }

    protected void AddItemView(object obj)
    {
        // The match uses obj.GetType(), so a null obj throws here and a subtype without its own
        // entry adds nothing.
        if(_browserDictionary.ContainsKey(obj.GetType()))
        {
            // The factory builds a new view with obj as its DataContext and its buttons already
            // wired, so one view is added for each call.
            var openBrowser = _browserDictionary[obj.GetType()].Invoke(obj);
            _contentItems.Add(openBrowser);
        }
    }

    /// <summary>
    /// The two-argument Begin methods find a named Button in the view and subscribe the handler
    /// made by the one-argument overload of the same name. If the view has no element with that
    /// name, the cast yields null and the += throws NullReferenceException when the view is built.
    /// </summary>
    private void BeginRemoveTrustDistribution(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467550804))).Click += BeginRemoveTrustDistribution(a);
    }
    private void BeginEditTrustDistribution(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467550908))).Click += BeginEditTrustDistribution(a);
    }
    /// <summary>
    /// The parameterless anonymous delegate converts to RoutedEventHandler and ignores sender and
    /// args. The record is captured, and the cast happens only when the button is clicked.
    /// </summary>
    private RoutedEventHandler BeginConfirmTrustDistribution(object a)
    {
        return delegate
        {
            // A record that is not a TrustDistributionObject throws InvalidCastException here at
            // click time rather than when the view is built.
            var obj = (TrustDistributionObject)a;
            ConfirmTrustDistribution(obj.TypeSafeTrustDistributionObjectID);
        };
    }
    private RoutedEventHandler BeginRemoveTrustDistribution(object a)
    {
        return delegate
        {
            var obj = (TrustDistributionObject)a;
            RemoveTrustDistribution(obj.TypeSafeTrustDistributionObjectID);
        };
    }
    private RoutedEventHandler BeginEditTrustDistribution(object a)
    {
        return delegate
        {
            var obj = (TrustDistributionObject)a;
            EditTrustDistribution(obj.TypeSafeTrustDistributionObjectID);
        };
    }

    /// <summary>
    /// Australian dividends and plain dividends both use ActionButtonsView. The confirm button is
    /// found by the same resource key as for other kinds, while remove and edit use keys specific
    /// to Australian dividends.
    /// </summary>
    private FrameworkElement GetAustralianDividendObjectDataBrowser(object a)
    {
        var b = new ActionButtonsView();
        b.DataContext = a;
        BeginConfirmAustralianDividend(a, b);
        BeginRemoveAustralianDividend(a, b);
        BeginEditAustralianDividend(a, b);
        return b;
    }
    /// <summary>
    /// The confirm button of every kind is looked up with this same resource key, so each view type
    /// used here needs an element with that name.
    /// </summary>
    private void BeginConfirmAustralianDividend(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467550850))).Click += BeginConfirmAustralianDividend(a);
    }
    private void BeginRemoveAustralianDividend(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467550962))).Click += BeginRemoveAustralianDividend(a);
    }
    private void BeginEditAustralianDividend(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467550937))).Click += BeginEditAustralianDividend(a);
    }
    /// <summary>
    /// Handlers are created once for each view, so every view's buttons act on the record that view
    /// was built for.
    /// </summary>
    private RoutedEventHandler BeginConfirmAustralianDividend(object a)
    {
        return delegate
        {
            var obj = (AustralianDividendObject)a;
            ConfirmAustralianDividend(obj.TypeSafeAustralianDividendObjectID);
        };
    }
    private RoutedEventHandler BeginRemoveAustralianDividend(object a)
    {
        return delegate
        {
            var obj = (AustralianDividendObject)a;
            RemoveAustralianDividend(obj.TypeSafeAustralianDividendObjectID);
        };
    }
    private RoutedEventHandler BeginEditAustralianDividend(object a)
    {
        return delegate
        {
            var obj = (AustralianDividendObject)a;
            EditAustralianDividend(obj.TypeSafeAustralianDividendObjectID);
        };
    }

    /// <summary>
    /// Same wiring as for Australian dividends, but remove and edit buttons are looked up with
    /// dividend-specific keys and the clicks call the plain dividend actions.
    /// </summary>
    private FrameworkElement GetDividendObjectDataBrowser(object a)
    {
        var b = new ActionButtonsView();
        b.DataContext = a;
        BeginConfirmDividend(a, b);
        BeginRemoveDividend(a, b);
        BeginEditDividend(a, b);
        return b;
    }
    /// <summary>
    /// Overload resolution by argument count picks the handler factory below for the += target.
    /// </summary>
    private void BeginConfirmDividend(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467550850))).Click += BeginConfirmDividend(a);
    }
    private void BeginRemoveDividend(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467553570))).Click += BeginRemoveDividend(a);
    }
    private void BeginEditDividend(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467553543))).Click += BeginEditDividend(a);
    }
    private RoutedEventHandler BeginConfirmDividend(object a)
    {
        return delegate
        {
            var obj = (DividendObject)a;
            ConfirmDividend(obj.TypeSafeDividendObjectID);
        };
    }
    private RoutedEventHandler BeginRemoveDividend(object a)
    {
        return delegate
        {
            var obj = (DividendObject)a;
            RemoveDividend(obj.TypeSafeDividendObjectID);
        };
    }
    private RoutedEventHandler BeginEditDividend(object a)
    {
        return delegate
        {
            var obj = (DividendObject)a;
            EditDividend(obj.TypeSafeDividendObjectID);
        };
    }

    /// <summary>
    /// The trade expense view must contain a button found by the shared confirm key.
    /// </summary>
    private void BeginConfirmTradeExpense(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467550850))).Click += BeginConfirmTradeExpense(a);
    }
    /// <summary>
    /// The edit button here opens the editor of the trade that owns the expense, not an editor for
    /// the expense itself.
    /// </summary>
    private void BeginEditTradeExpenseOwner(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467553638))).Click += BeginEditTradeExpenseOwner(a);
    }
    private RoutedEventHandler BeginConfirmTradeExpense(object a)
    {
        return delegate
        {
            var obj = (TradeExpenseObject)a;
            ConfirmTradeExpense(obj.TypeSafeTradeExpenseObjectID);
        };
    }
    /// <summary>
    /// The owner type picks which trade to edit. For example, an expense owned by an open trade
    /// goes to EditOpenTrade with the id of OpenTradeBaseObject.
    /// </summary>
    private RoutedEventHandler BeginEditTradeExpenseOwner(object a)
    {
        return delegate
        {
            var obj = (TradeExpenseObject)a;
            if (obj.TradeExpenseOwnerType == TradeExpenseOwnerType.OpenTrade)
            {
                EditOpenTrade(obj.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID);
                return;
            }
            // Any owner type other than OpenTrade is handled as a close trade, so
            // CloseTradeBaseObject is read for every such expense.
            EditCloseTrade(obj.CloseTradeBaseObject.TypeSafeCloseTradeBaseObjectID);
        };
    }

    private void BeginConfirmTrustDistribution(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467550850))).Click += BeginConfirmTrustDistribution(a);
    }

    /// <summary>
    /// Builds the close share trade view with DataContext set to the record and wires confirm,
    /// remove and edit buttons; the other close-trade factories follow the same three-step pattern.
    /// </summary>
    private FrameworkElement GetCloseShareTradeObjectDataBrowser(object a)
    {
        var returnFEl = new ActionDialog();
        returnFEl.DataContext = a;
        BeginConfirmCloseTrade(a, returnFEl);
        BeginRemoveCloseTrade(a, returnFEl);
        BeginEditCloseTrade(a, returnFEl);
        return returnFEl;
    }
    /// <summary>
    /// All close-trade kinds share these three helpers, so their views must offer buttons under the
    /// same three names.
    /// </summary>
    private void BeginConfirmCloseTrade(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467550850))).Click += BeginConfirmCloseTrade(a);
    }
    private void BeginRemoveCloseTrade(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467553632))).Click += BeginRemoveCloseTrade(a);
    }
    private void BeginEditCloseTrade(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467553727))).Click += BeginEditCloseTrade(a);
    }
    /// <summary>
    /// Casting to the shared base type lets one handler serve close share, margin, futures and
    /// forex trades.
    /// </summary>
    private RoutedEventHandler BeginConfirmCloseTrade(object a)
    {
        return delegate
        {
            var obj = (CloseTradeBaseObject) a;
            ConfirmCloseTrade(obj.TypeSafeCloseTradeBaseObjectID);
        };
    }
    private RoutedEventHandler BeginRemoveCloseTrade(object a)
    {
        return delegate
        {
            var obj = (CloseTradeBaseObject) a;
            RemoveCloseTrade(obj.TypeSafeCloseTradeBaseObjectID);
        };
    }
    private RoutedEventHandler BeginEditCloseTrade(object a)
    {
        return delegate
        {
            var obj = (CloseTradeBaseObject) a;
            EditCloseTrade(obj.TypeSafeCloseTradeBaseObjectID);
        };
    }

    /// <summary>
    /// Open share trades and the futures and forex lambdas all build a PlainTickerWindow; only the
    /// margin factory below uses a different view type.
    /// </summary>
    private FrameworkElement GetOpenShareTradeObjectDataBrowser(object a)
    {
        var b = new PlainTickerWindow();
        b.DataContext = a;
        BeginConfirmOpenTrade(a, b);
        BeginRemoveOpenTrade(a, b);
        BeginEditOpenTrade(a, b);
        return b;
    }
    /// <summary>
    /// The view type differs, but the buttons are wired by the same open-trade helpers, so this
    /// view must contain elements with the same three names.
    /// </summary>
    private FrameworkElement GetOpenShareMarginTradeObjectDataBrowser(object a)
    {
        var b = new WizardNavigationWindow();
        b.DataContext = a;
        BeginConfirmOpenTrade(a, b);
        BeginRemoveOpenTrade(a, b);
        BeginEditOpenTrade(a, b);
        return b;
    }
    /// <summary>
    /// Open-trade button names for remove and edit differ from the close-trade ones; confirm shares
    /// the common key.
    /// </summary>
    private void BeginConfirmOpenTrade(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467550850))).Click += BeginConfirmOpenTrade(a);
    }
    private void BeginRemoveOpenTrade(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467553696))).Click += BeginRemoveOpenTrade(a);
    }
    private void BeginEditOpenTrade(object a, ObservableViewBase b)
    {
        ((Button)b.FindName(ResourceStrings.Lookup(-467553792))).Click += BeginEditOpenTrade(a);
    }
    /// <summary>
    /// One handler serves every open-trade kind because the cast is to OpenTradeBaseObject.
    /// </summary>
    private RoutedEventHandler BeginConfirmOpenTrade(object a)
    {
        return delegate
        {
            var obj = (OpenTradeBaseObject)a;
            ConfirmOpenTrade(obj.TypeSafeOpenTradeBaseObjectID);
        };
    }
    private RoutedEventHandler BeginRemoveOpenTrade(object a)
    {
        return delegate
        {
            var obj = (OpenTradeBaseObject)a;
            RemoveOpenTrade(obj.TypeSafeOpenTradeBaseObjectID);
        };
    }
    private RoutedEventHandler BeginEditOpenTrade(object a)
    {
        return delegate
        {
            var obj = (OpenTradeBaseObject)a;
            EditOpenTrade(obj.TypeSafeOpenTradeBaseObjectID);
        };
    }

    /// <summary>
    /// Each action builds a new UserDataHolder from the current user id with both flags false, so
    /// one click works on its own holder rather than on any state held by this class.
    /// </summary>
    private void ConfirmCloseTrade(TypeSafeObjectID<CloseTradeBaseObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        CloseTradeBaseObject trade;
        // When the id does not resolve, nothing is changed and an error is logged with id.Oid put
        // into a looked-up format string.
        if (session.TryGetObject<CloseTradeBaseObject>(id, out trade))
        {
            // The trade is added to the closed-trades collection before IsPending is set to false,
            // so the flag change is made on a record that collection holds when Refresh runs.
            session.GetGroups().GetClosedTrades().Add(trade);
            trade.IsPending = false;
            // Close-trade actions refresh through GetGroups().GetDataSession(), while the other
            // record kinds call GetSession().Refresh().
            session.GetGroups().GetDataSession().Refresh();
            return;
        }
        // The same message key is used for every open- and close-trade lookup failure.
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553758), id.Oid));
    }
    private void RemoveCloseTrade(TypeSafeObjectID<CloseTradeBaseObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        CloseTradeBaseObject trade;
        if (session.TryGetObject<CloseTradeBaseObject>(id, out trade))
        {
            // Remove adds the trade to the collection and then removes it before committing. The
            // commit must come last so both steps are saved together.
            session.GetGroups().GetClosedTrades().Add(trade);
            session.GetGroups().GetClosedTrades().Remove(trade);
            session.GetGroups().GetDataSession().Refresh();
            return;
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553758), id.Oid));
    }
    /// <summary>
    /// Only close share and close share margin trades have editors; any other close type, such as
    /// futures or forex, reaches the throw, which leaves the click handler as an exception.
    /// </summary>
    private void EditCloseTrade(TypeSafeObjectID<CloseTradeBaseObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        CloseTradeBaseObject trade;
        if (session.TryGetObject<CloseTradeBaseObject>(id, out trade))
        {
            // The trade is added to the closed-trades collection before the editor opens, which
            // follows the step order of confirm and remove.
            session.GetGroups().GetClosedTrades().Add(trade);
            var shareTrade = trade as CloseShareTradeObject;
            if (shareTrade != null)
            {
                ShowCloseShareTradeWindow(session, shareTrade);
                return;
            }
            var marginTrade = trade as CloseShareMarginTradeObject;
            if (marginTrade != null)
            {
                ShowCloseShareMarginTradeWindow(session, marginTrade);
                return;
            }
            // The message is built from two looked-up strings plus the runtime type of the trade.
            throw new Exception(string.Format(ResourceStrings.Lookup(-467423980), ResourceStrings.Lookup(-467426730), trade.GetType()));
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553758), id.Oid));
    }
    /// <summary>
    /// The dialog gets a closed-trade result built from the session's groups for this trade, along
    /// with the main session; ShowDialogSafely is given a factory, so the window is built only
    /// inside the launcher.
    /// </summary>
    private void ShowCloseShareTradeWindow(UserDataHolder session, CloseShareTradeObject trade)
    {
        DialogLauncher.ShowDialogSafely(() => new EditCloseShareTradeWindow(GetMainContext(), session.GetGroups().GetClosedTradeResult<CloseShareTradeObject>(trade)), GetHost().GetOwnerWindow());
    }
    private void ShowCloseShareMarginTradeWindow(UserDataHolder session, CloseShareMarginTradeObject trade)
    {
        DialogLauncher.ShowDialogSafely(() => new CloseShareMarginTradeWindow(GetMainContext(), session.GetGroups().GetClosedTradeResult<CloseShareMarginTradeObject>(trade)), GetHost().GetOwnerWindow());
    }

    /// <summary>
    /// Follows the same lookup, add, change, refresh order as ConfirmCloseTrade, but through
    /// GetEvents().GetAllOpenTrades() and GetSession().
    /// </summary>
    private void ConfirmOpenTrade(TypeSafeObjectID<OpenTradeBaseObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        OpenTradeBaseObject trade;
        if (session.TryGetObject<OpenTradeBaseObject>(id, out trade))
        {
            // The trade is reloaded from the open-trades collection before its pending flag is
            // cleared and committed.
            session.GetEvents().GetAllOpenTrades().Add(trade);
            trade.IsPending = false;
            session.GetSession().Refresh();
            return;
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553758), id.Oid));
    }
    /// <summary>
    /// Adds the trade to the open-trades collection before removing it and then refreshes, the same
    /// order as RemoveCloseTrade.
    /// </summary>
    private void RemoveOpenTrade(TypeSafeObjectID<OpenTradeBaseObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        OpenTradeBaseObject trade;
        if (session.TryGetObject<OpenTradeBaseObject>(id, out trade))
        {
            session.GetEvents().GetAllOpenTrades().Add(trade);
            session.GetEvents().GetAllOpenTrades().Remove(trade);
            session.GetSession().Refresh();
            return;
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553758), id.Oid));
    }
    /// <summary>
    /// Only open share and open share margin trades have editors; futures and forex open trades
    /// reach the throw.
    /// </summary>
    private void EditOpenTrade(TypeSafeObjectID<OpenTradeBaseObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        OpenTradeBaseObject trade;
        if (session.TryGetObject<OpenTradeBaseObject>(id, out trade))
        {
            session.GetEvents().GetAllOpenTrades().Add(trade);
            var shareTrade = trade as OpenShareTradeObject;
            if (shareTrade != null)
            {
                ShowOpenShareTradeWindow(session, shareTrade);
                return;
            }
            var marginTrade = trade as OpenShareMarginTradeObject;
            if (marginTrade != null)
            {
                ShowOpenShareMarginTradeWindow(session, marginTrade);
                return;
            }
            // Unlike the close-trade path, this message is a looked-up string joined to the type
            // name, not a format string.
            throw new Exception(ResourceStrings.Lookup(-467553325) + trade.GetType());
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553758), id.Oid));
    }
    /// <summary>
    /// The trade query is made once, before the dialog factory runs, and the lambda captures it.
    /// IsIncomeReinvestment picks the reinvestment dialog, and all other open share trades get the
    /// general editor.
    /// </summary>
    private void ShowOpenShareTradeWindow(UserDataHolder session, OpenShareTradeObject trade)
    {
        var tradeRecord = session.GetEvents().GetTradeCollectionQuery<OpenShareTradeObject>(trade);
        if (trade.IsIncomeReinvestment)
        {
            DialogLauncher.ShowDialogSafely(() => new EditReinvestmentDialogWindow(GetMainContext(), tradeRecord), GetHost().GetOwnerWindow());
            return;
        }
        DialogLauncher.ShowDialogSafely(() => new EditOpenShareTradeWindow(GetMainContext(), tradeRecord), GetHost().GetOwnerWindow());
    }
    /// <summary>
    /// Same pattern as the share editor but with no reinvestment branch.
    /// </summary>
    private void ShowOpenShareMarginTradeWindow(UserDataHolder session, OpenShareMarginTradeObject trade)
    {
        var tradeRecord = session.GetEvents().GetTradeCollectionQuery<OpenShareMarginTradeObject>(trade);
        DialogLauncher.ShowDialogSafely(() => new EditOpenShareMarginTradeWindow(GetMainContext(), tradeRecord), GetHost().GetOwnerWindow());
    }

    /// <summary>
    /// Trade expenses are added through GetGoals().TradeExpensesSession before the pending flag is
    /// cleared; a failed lookup logs with its own expense-specific message key.
    /// </summary>
    private void ConfirmTradeExpense(TypeSafeObjectID<TradeExpenseObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        TradeExpenseObject expense;
        if (session.TryGetObject<TradeExpenseObject>(id, out expense))
        {
            session.GetGoals().TradeExpensesSession.Add(expense);
            expense.IsPending = false;
            session.GetSession().Refresh();
            return;
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553397), id.Oid));
    }

    /// <summary>
    /// The confirm, remove and edit actions for each income kind share one message key for lookup
    /// failures, e.g. all three Australian dividend actions use the same key.
    /// </summary>
    private void ConfirmAustralianDividend(TypeSafeObjectID<AustralianDividendObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        AustralianDividendObject dividend;
        if (session.TryGetObject<AustralianDividendObject>(id, out dividend))
        {
            // Australian dividends are reloaded through GetSplits().Incomes(), and plain
            // dividends below through GetOptions(). Each kind must use its own collection for
            // Reload, Refresh and GetObjectResult.
            session.GetSplits().Incomes().Add(dividend);
            dividend.IsPending = false;
            session.GetSession().Refresh();
            return;
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553360), id.Oid));
    }
    /// <summary>
    /// Add then Remove on the incomes collection, then Refresh, the same order used by trades.
    /// </summary>
    private void RemoveAustralianDividend(TypeSafeObjectID<AustralianDividendObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        AustralianDividendObject dividend;
        if (session.TryGetObject<AustralianDividendObject>(id, out dividend))
        {
            session.GetSplits().Incomes().Add(dividend);
            session.GetSplits().Incomes().Remove(dividend);
            session.GetSession().Refresh();
            return;
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553360), id.Oid));
    }
    /// <summary>
    /// The record passed to the dialog comes from GetIncomeByKey on the same collection the
    /// dividend was just added to.
    /// </summary>
    private void EditAustralianDividend(TypeSafeObjectID<AustralianDividendObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        AustralianDividendObject dividend;
        if (session.TryGetObject<AustralianDividendObject>(id, out dividend))
        {
            session.GetSplits().Incomes().Add(dividend);
            // The lookup runs outside the dialog factory, so the dialog opens on the record read
            // here.
            var dividendRecord = session.GetSplits().GetIncomeByKey(dividend);
            DialogLauncher.ShowDialogSafely(() => new DividendObjectWindow(GetMainContext(), dividendRecord), GetHost().GetOwnerWindow());
            return;
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553360), id.Oid));
    }

    /// <summary>
    /// Plain dividends follow the Australian dividend steps, but through GetOptions() and with
    /// their own message key.
    /// </summary>
    private void ConfirmDividend(TypeSafeObjectID<DividendObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        DividendObject dividend;
        if (session.TryGetObject<DividendObject>(id, out dividend))
        {
            session.GetOptions().Incomes().Add(dividend);
            dividend.IsPending = false;
            session.GetSession().Refresh();
            return;
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553421), id.Oid));
    }
    /// <summary>
    /// Same add, remove, refresh order as the other remove actions, through GetOptions().Incomes().
    /// </summary>
    private void RemoveDividend(TypeSafeObjectID<DividendObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        DividendObject dividend;
        if (session.TryGetObject<DividendObject>(id, out dividend))
        {
            session.GetOptions().Incomes().Add(dividend);
            session.GetOptions().Incomes().Remove(dividend);
            session.GetSession().Refresh();
            return;
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553421), id.Oid));
    }
    /// <summary>
    /// Opens DividendDetailsView, not the DividendObjectWindow used for Australian dividends.
    /// </summary>
    private void EditDividend(TypeSafeObjectID<DividendObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        DividendObject dividend;
        if (session.TryGetObject<DividendObject>(id, out dividend))
        {
            session.GetOptions().Incomes().Add(dividend);
            var dividendRecord = session.GetOptions().GetIncomeByKey(dividend);
            DialogLauncher.ShowDialogSafely(() => new DividendDetailsView(GetMainContext(), dividendRecord), GetHost().GetOwnerWindow());
            return;
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553421), id.Oid));
    }

    /// <summary>
    /// Trust distributions follow the confirm order used for dividends and log lookup failures with
    /// their own key.
    /// </summary>
    private void ConfirmTrustDistribution(TypeSafeObjectID<TrustDistributionObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        TrustDistributionObject distribution;
        if (session.TryGetObject<TrustDistributionObject>(id, out distribution))
        {
            // Trust distributions are reloaded through GetCashFlows().Incomes() before the flag
            // change is committed.
            session.GetCashFlows().Incomes().Add(distribution);
            distribution.IsPending = false;
            session.GetSession().Refresh();
            return;
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553497), id.Oid));
    }
    /// <summary>
    /// Same add, remove, refresh order as the other remove actions, through
    /// GetCashFlows().Incomes().
    /// </summary>
    private void RemoveTrustDistribution(TypeSafeObjectID<TrustDistributionObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        TrustDistributionObject distribution;
        if (session.TryGetObject<TrustDistributionObject>(id, out distribution))
        {
            session.GetCashFlows().Incomes().Add(distribution);
            session.GetCashFlows().Incomes().Remove(distribution);
            session.GetSession().Refresh();
            return;
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553497), id.Oid));
    }
    /// <summary>
    /// The record from GetIncomeByKey on the cash-flow incomes is passed to the trust distribution
    /// editor, with the owner window taken from the host.
    /// </summary>
    private void EditTrustDistribution(TypeSafeObjectID<TrustDistributionObject> id)
    {
        var session = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        TrustDistributionObject distribution;
        if (session.TryGetObject<TrustDistributionObject>(id, out distribution))
        {
            session.GetCashFlows().Incomes().Add(distribution);
            var trustRecord = session.GetCashFlows().GetIncomeByKey(distribution);
            DialogLauncher.ShowDialogSafely(() => new EditTrustDistributionWindow(GetMainContext(), trustRecord), GetHost().GetOwnerWindow());
            return;
        }
        LogMessage(MessageType.Error, string.Format(ResourceStrings.Lookup(-467553497), id.Oid));
    }
}
