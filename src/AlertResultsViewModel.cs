/*
 * Shows the current user's alert results and lets the user flag rows for deletion, clear flags,
 * and delete flagged rows through three menu buttons. Flags live on each result's MarkForDeletion
 * property. To keep them across a reload, the IDs of flagged rows are copied into a set when
 * loading starts and reapplied to the loaded rows when loading completes. A ReloadAlertResults
 * message triggers a refresh. Deleting takes a fresh snapshot of the flags, removes the matching
 * results through a new data holder, then refreshes that holder's session.
 */
using DevExpress.Xpf.Bars;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Views;

public sealed class AlertResultsViewModel : AlertResultsViewModelBase
{
    /// <summary>
    /// IDs of the rows that were flagged at the last snapshot. RememberMarkedAlertResults rebuilds
    /// this set; RestoreMarks and DeleteMarkedAlertResults read it.
    /// </summary>
    readonly HashSet<TypeSafeObjectID<AlertResultObject>> markedAlertResultIds;
    /// <summary>
    /// The listeners are held in fields so that the same instances are handed to the message
    /// manager and to the menu buttons.
    /// </summary>
    WeakEventListener<MessageEventArgs> messageListener;
    WeakEventListener<ItemClickEventArgs> markListener;
    WeakEventListener<ItemClickEventArgs> unmarkListener;
    WeakEventListener<ItemClickEventArgs> deleteListener;

    public AlertResultsViewModel(DocumentPanelManager panelManager, UserSession session) : base(panelManager, session)
    {
        this.markedAlertResultIds = (new HashSet<TypeSafeObjectID<AlertResultObject>>());
        // CreateListeners must run first, because CreateMenuButtons and SubscribeToMessages pass
        // these listener fields on and would otherwise receive null.
        this.CreateListeners();
        this.CreateMenuButtons();
        this.SubscribeToMessages();
    }

    private void SubscribeToMessages()
    {
        MessageManager messageManager = MessageManager.GetInstance();
        messageManager.Subscribe(Views.MessageType.ReloadAlertResults, this.GetSession(), this.messageListener, true);
    }

    private void CreateListeners()
    {
        this.messageListener = new WeakEventListener<MessageEventArgs>(delegate(object sender, MessageEventArgs args)
        {
            this.Refresh();
        });
        this.markListener = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>(this.OnMarkForDeletionClick));
        this.unmarkListener = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>(this.OnUnmarkForDeletionClick));
        this.deleteListener = new WeakEventListener<ItemClickEventArgs>(delegate(object sender, ItemClickEventArgs args)
        {
            // Deletion reads the ID set rather than the rows' flags, so the snapshot is retaken
            // here to include flags set since the last load.
            this.RememberMarkedAlertResults();
            this.DeleteMarkedAlertResults();
        });
    }

    private void CreateMenuButtons()
    {
        // The three buttons below are added to the bar created here, using the same bar and
        // category identifier strings.
        this.CreateJob().AddBar("*IDIGD43569CD34729BC46719A0DB5348B8A528C9D24128ED7471EE0A90FAF502526E1F562C0413BA6F75E8627C9CE1AE2D", "*IDCODEDEFC69B4BACDAB7A596AC7505A5554E084DEAE1C3B6BFC83E557521A6720CECB5528C0050ED", 0);
        this.CreateJob().AddButton("*IDIGD43569CD34729BC46719A0DB5348B8A528C9D24128ED7471EE0A90FAF502526E1F562C0413BA6F75E8627C9CE1AE2D", "FILTERBYMARKFORDELETION", "MARKFORDELETION", "*IDCODEDEFC69B4BACDAB7A596AC7505A5554E084DEAE1C3B6BFC83E557521A6720CECB5528C0050ED", "MARK FOR DELETION", this.markListener, null);
        this.CreateJob().AddButton("*IDIGD43569CD34729BC46719A0DB5348B8A528C9D24128ED7471EE0A90FAF502526E1F562C0413BA6F75E8627C9CE1AE2D", "FILTERBYUNMARKFORDELETION", "UNMARKFORDELETION", "*IDCODEDEFC69B4BACDAB7A596AC7505A5554E084DEAE1C3B6BFC83E557521A6720CECB5528C0050ED", "UNMARK FOR DELETION", this.unmarkListener, null);
        this.CreateJob().AddButton("*IDIGD43569CD34729BC46719A0DB5348B8A528C9D24128ED7471EE0A90FAF502526E1F562C0413BA6F75E8627C9CE1AE2D", "DELETEMARKEDFORDELETION", "DELETE", "*IDCODEDEFC69B4BACDAB7A596AC7505A5554E084DEAE1C3B6BFC83E557521A6720CECB5528C0050ED", "DELETE MARKED ALERT RESULTS", this.deleteListener, null);
    }

    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();
        // Flags are captured before the load replaces the displayed results, so OnLoadingCompleted
        // can restore them.
        this.RememberMarkedAlertResults();
    }

    protected override Optional<IEnumerable<AlertResultObject>> CreateLoadTask()
    {
        // Each load builds a new holder for the session's user and returns that user's result
        // collection.
        return new UserDataHolder(this.GetSession2().GetUserId(), false, false).GetHoldings().GetResults().DatabaseModelObjectCollection;
    }

    protected override void OnLoadingCompleted(Optional<IEnumerable<AlertResultObject>> alerts)
    {
        base.OnLoadingCompleted(alerts);
        // If the load produced no value, nothing is restored, but the remembered IDs stay in the
        // set.
        if (!alerts.HasValue())
            return;
        this.RestoreMarks(alerts.Value);
    }

    void OnMarkForDeletionClick(object sender, ItemClickEventArgs args)
    {
        this.SetMarkForDeletion(true);
    }

    void OnUnmarkForDeletionClick(object sender, ItemClickEventArgs args)
    {
        this.SetMarkForDeletion(false);
    }

    void DeleteMarkedAlertResults()
    {
        UserDataHolder holder = new UserDataHolder(this.GetSession2().GetUserId(), false, false);
        // The results are copied with ToList first, because items are removed from the same
        // collection inside the loop.
        foreach (AlertResultObject result in Enumerable.ToList<AlertResultObject>(holder.GetHoldings().GetResults().DatabaseModelObjectCollection))
        {
            if (!this.markedAlertResultIds.Contains(result.TypeSafeAlertResultObjectID))
                continue;
            holder.GetHoldings().GetResults().Remove(result);
        }
        // The session is refreshed only once, after every flagged result has been removed.
        holder.GetSession().Refresh();
    }

    void SetMarkForDeletion(bool markForDeletion)
    {
        // The flag is applied to every row in the result collection, not only to selected rows.
        foreach (AlertResultObject item in this.GetResultCollection())
            item.MarkForDeletion = markForDeletion;
    }

    void RememberMarkedAlertResults()
    {
        // The set is cleared first, so a row whose flag has since been removed drops out of the
        // set.
        this.markedAlertResultIds.Clear();
        foreach (AlertResultObject result in this.GetResultCollection())
        {
            if (!result.MarkForDeletion)
                continue;
            this.markedAlertResultIds.Add(result.TypeSafeAlertResultObjectID);
        }
    }

    void RestoreMarks(IEnumerable<AlertResultObject> alertResults)
    {
        foreach (AlertResultObject result in alertResults)
        {
            // An ID with no row in the new load is ignored. This loop only sets flags to true and
            // never clears one.
            if (!this.markedAlertResultIds.Contains(result.TypeSafeAlertResultObjectID))
                continue;
            result.MarkForDeletion = true;
        }
    }
}
