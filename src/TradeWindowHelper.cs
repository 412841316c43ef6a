/*
 * Opens trade dialogs and deletes stored trades, picking the dialog from the trade's runtime type.
 * EditPortfolio sends sold trades to the close-window chooser and unsold ones to the open-window
 * chooser. The Edit…PortfolioEntry methods instead look up a stored record by id through a new
 * UserDataHolder, reload it through its session, query its matching collection and show an editor.
 * The deleting methods share that lookup but remove the record and refresh the holder's session.
 * An id that no longer resolves is logged, while an unrecognised trade type throws.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System;
using System.Windows;
using System.Windows.Data;
using Views;

public static class TradeWindowHelper
{
    /// <summary>
    /// Puts the grid in the view as master content and binds the view's Trade property two-way to
    /// the grid's SelectedItem. Selecting a row then shows that trade, and assigning Trade from the
    /// view changes the selection.
    /// </summary>
    public static UIElement SelectedElement(GridBuilder<TradeBase> model)
    {
        var control = new TradeDetailView
        {
            MasterViewContent = model.Grid
        };
        BindingHelper.BindProperty<GridBuilder<TradeBase>, TradeBase>(control, TradeDetailView.TradeProperty, model, x => x.SelectedItem, binding => binding.Mode = BindingMode.TwoWay);
        return control;
    }

    /// <summary>
    /// The switch on a bool covers both values, so exactly one chooser runs. For example, a
    /// ShareTrade with IsSold true opens ShareTrade_Close_Window, and one with IsSold false opens
    /// ShareTrade_Open_Window.
    /// </summary>
    public static void EditPortfolio(Window owner, bool isSale, string path, TradeBase result)
    {
        switch (result.IsSold)
        {
            case true:
                CloseTradeWindow(owner, isSale, path, result);
                break;
            case false:
                OpenTradeWindow(owner, isSale, path, result);
                break;
        }
    }

    /// <summary>
    /// The type tests run in order and the first match wins. Each branch wraps its window's
    /// constructor, given isSale, path and the typed trade, in a factory that is handed to
    /// ShowDialogSafely with owner. A type outside the four listed throws with the invalid-category
    /// caption followed by the runtime type.
    /// </summary>
    private static void OpenTradeWindow(Window owner, bool isSale, string path, TradeBase result)
    {
        if (result is ShareTrade t)
        {
            DialogLauncher.ShowDialogSafely(() => { return new ShareTrade_Open_Window(isSale, path, t); }, owner);
        }
        else if (result is Views.ShareMarginTrade t1)
        {
            DialogLauncher.ShowDialogSafely(() => { return new ShareMarginTradeOpenPreviewWindow(isSale, path, t1); }, owner);
        }
        else if (result is Views.FuturesMarginTrade t2)
        {
            DialogLauncher.ShowDialogSafely(() => { return new PrintPreviewWindow(isSale, path, t2); }, owner);
        }
        else if (result is Views.ForexMarginTrade t3)
        {
            DialogLauncher.ShowDialogSafely(() => { return new ForexMarginTradeOpenPreviewWindow(isSale, path, t3); }, owner);
        }
        else throw new Exception($"{Captions.General.InvalidAssetCategory}: { result.GetType() }");
    }

    /// <summary>
    /// Counterpart of OpenTradeWindow for sold trades, with the same four type tests in the same
    /// order. Each type maps to its closing window instead.
    /// </summary>
    private static void CloseTradeWindow(Window owner, bool isSale, string path, TradeBase result)
    {
        if (result is ShareTrade t)
        {
            DialogLauncher.ShowDialogSafely(() => { return new ShareTrade_Close_Window(isSale, path, t); }, owner);
        }
        else if (result is Views.ShareMarginTrade t1)
        {
            DialogLauncher.ShowDialogSafely(() => { return new ShareMarginTradeClosePreviewWindow(isSale, path, t1); }, owner);
        }
        else if (result is Views.FuturesMarginTrade t2)
        {
            DialogLauncher.ShowDialogSafely(() => { return new FuturesMarginTradeClosePreviewWindow(isSale, path, t2); }, owner);
        }
        else if (result is Views.ForexMarginTrade t3)
        {
            DialogLauncher.ShowDialogSafely(() => { return new ForexTrade_Close_Window(isSale, path, t3); }, owner);
        }
        else throw new Exception($"{Captions.General.InvalidAssetCategory}: { result.GetType() }");
    }

    /// <summary>
    /// The record is looked up through a new UserDataHolder for the session's user. If it is found,
    /// it is reloaded and dispatched by its open-trade kind to an editor that receives the session
    /// and the record's matching trade collection.
    /// </summary>
    public static void EditOpenPortfolioEntry(Window owner, UserSession session, TypeSafeObjectID<OpenTradeBaseObject> id)
    {
        // so stays null unless the record is an OpenShareTradeObject, so the check below selects
        // exactly the share case.
        OpenShareTradeObject so = null;
        var holder = new UserDataHolder(session.GetUserId(), false, true);
        if (holder.TryGetObject<OpenTradeBaseObject>(id, out var open))
        {
            // The record is reloaded through its own session before any matching collection is
            // built from it.
            open.Session.Reload(open);
            if (open is OpenShareTradeObject tmp)
            {
                so = tmp;
            }

            if (so is OpenShareTradeObject)
            {
                var matching = holder.GetEvents().GetTradeCollectionQuery<OpenShareTradeObject>(so);
                // Within the share case, reinvestment entries get their own dialog and other share
                // trades get the regular editor.
                if (open.IsIncomeReinvestment)
                {
                    DialogLauncher.ShowDialogSafely(() => { return new EditReinvestmentDialogWindow(session, matching); }, owner);
                }
                else
                {
                    DialogLauncher.ShowDialogSafely(() => { return new EditOpenShareTradeWindow(session, matching); }, owner);
                }
                // Returning here stops the remaining type tests and the final throw from running.
                return;
            }
            if (open is OpenShareMarginTradeObject sm) // share margin trade
            {
                var matching = holder.GetEvents().GetTradeCollectionQuery<OpenShareMarginTradeObject>(sm);
                DialogLauncher.ShowDialogSafely(() => { return new EditOpenShareMarginTradeWindow(session, matching); }, owner);
                return;
            }

            if (open is OpenFuturesTradeObject sf) // futures trade
            {
                var matching = holder.GetEvents().GetTradeCollectionQuery<OpenFuturesTradeObject>(sf);
                DialogLauncher.ShowDialogSafely(() => { return new OpenFuturesTradeWindow(session, matching); }, owner);
                return;
            }
            if (open is OpenForexTradeObject sfx) // forex trade
            {
                var matching = holder.GetEvents().GetTradeCollectionQuery<OpenForexTradeObject>(sfx);
                DialogLauncher.ShowDialogSafely(() => { return new OpenForexTradeWindow(session, matching); }, owner);
                return;
            }

            // Reached only when the record matches none of the four open-trade kinds.
            throw new Exception($"{Captions.General.InvalidAssetCategory}: { open.GetType() }");
        }
        // Reached when TryGetObject finds no record. The miss is only logged, so the caller gets
        // no exception and no dialog opens.
        new LogFileNameFormatter().LogError("!!! Open trade no longer exists");
    }

    /// <summary>
    /// Closed-trade counterpart of EditOpenPortfolioEntry. It builds the dialog data from
    /// GetGroups().GetClosedTradeResult instead of the events query, and has no reinvestment split.
    /// </summary>
    public static void EditClosePortfolioEntry(Window owner, UserSession session, TypeSafeObjectID<CloseTradeBaseObject> id)
    {
        var holder = new UserDataHolder(session.GetUserId(), false, true);
        if (holder.TryGetObject<CloseTradeBaseObject>(id, out var close))
        {
            close.Session.Reload(close);
            if (close is CloseShareTradeObject ss)
            {
                var matching = holder.GetGroups().GetClosedTradeResult<CloseShareTradeObject>(ss);
                DialogLauncher.ShowDialogSafely(() => { return new EditCloseShareTradeWindow(session, matching); }, owner);
                return;
            }

            if (close is CloseShareMarginTradeObject sm) // share margin trade
            {
                var matching = holder.GetGroups().GetClosedTradeResult<CloseShareMarginTradeObject>(sm);
                DialogLauncher.ShowDialogSafely(() => { return new CloseShareMarginTradeWindow(session, matching); }, owner);
                return;
            }

            if (close is CloseFuturesTradeObject sf) // futures trade
            {
                var matching = holder.GetGroups().GetClosedTradeResult<CloseFuturesTradeObject>(sf);
                DialogLauncher.ShowDialogSafely(() => { return new CloseFuturesTradeWindow(session, matching); }, owner);
                return;
            }
            if (close is CloseForexTradeObject sfx) // forex trade
            {
                var matching = holder.GetGroups().GetClosedTradeResult<CloseForexTradeObject>(sfx);
                DialogLauncher.ShowDialogSafely(() => { return new CloseForexTradeWindow(session, matching); }, owner);
                return;
            }

            throw new Exception($"{Captions.General.InvalidAssetCategory}: { close.GetType() }");
        }
        new LogFileNameFormatter().LogError("!!! Close trade no longer exists");
    }

    /// <summary>
    /// Deletes instead of editing, so it takes no owner and shows no dialog.
    /// </summary>
    public static void EditOpenPortfolioEntryWithDeleting(UserSession session, TypeSafeObjectID<OpenTradeBaseObject> id)
    {
        var holder = new UserDataHolder(session.GetUserId(), false, true);
        if (holder.TryGetObject<OpenTradeBaseObject>(id, out var open))
        {
            // The change logger is linked before the trade is removed, so it records the deletion
            // that is committed below.
            OpenTradeQueries.CreateLinkedOpenTrade<OpenTradeBaseObject>(holder.UserObject, holder.GetEvents().GetAllOpenTrades());
            open.Session.Reload(open);
            // The record is removed from the open-trade collection and the holder's session is
            // then refreshed.
            holder.GetEvents().GetAllOpenTrades().Remove(open);
            holder.GetSession().Refresh();
            return;
        }
        new LogFileNameFormatter().LogError("!!! Open trade no longer exists");
    }

    /// <summary>
    /// Deletes a closed trade through the groups' closed-trade collection, in the same way the
    /// open-trade deletion works.
    /// </summary>
    public static void EditCloseePortfolioEntryWithDeleting(UserSession session, TypeSafeObjectID<CloseTradeBaseObject> id)
    {
        var holder = new UserDataHolder(session.GetUserId(), false, true);
        if (holder.TryGetObject<CloseTradeBaseObject>(id, out CloseTradeBaseObject close))
        {
            // Mirrors the open-trade path: link the logger, reload, remove, then commit, in this
            // order.
            ClosedTradesProvider.CreateCloseTrade<CloseTradeBaseObject>(holder.UserObject, holder.GetGroups().GetClosedTrades());
            close.Session.Reload(close);
            holder.GetGroups().GetClosedTrades().Remove(close);
            holder.GetSession().Refresh();
            return;
        }
        new LogFileNameFormatter().LogError("!!! Close trade no longer exists");
    }

    /// <summary>
    /// Has no dispatch by type. Every open trade is queried as the base OpenTradeBaseObject and
    /// shown in OpenTradeClone_Window, so this path has no invalid-category throw.
    /// </summary>
    public static void EditOpenPortfolioEntryForHistoric(Window owner, UserSession session, TypeSafeObjectID<OpenTradeBaseObject> id)
    {
        var holder = new UserDataHolder(session.GetUserId(), false, true);
        if (holder.TryGetObject<OpenTradeBaseObject>(id, out var open))
        {
            open.Session.Reload(open);
            var matching = holder.GetEvents().GetTradeCollectionQuery<OpenTradeBaseObject>(open);
            DialogLauncher.ShowDialogSafely(() => { return new OpenTradeClone_Window(session, matching); }, owner);
            return;
        }
        // As in the other lookups, an id that no longer resolves is only logged.
        new LogFileNameFormatter().LogError("!!! Open trade no longer exists");
    }
}
