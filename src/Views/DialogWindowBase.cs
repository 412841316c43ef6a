namespace Views
{
    /// <summary>
    /// Base of the trade group union dialogs; a dialog window over the database objects.
    /// </summary>
    public abstract class DialogWindowBase : TradingDialogWindowBase
    {
    }
}
