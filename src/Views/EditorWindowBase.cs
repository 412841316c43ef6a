namespace Views
{
    /// <summary>
    /// Base of the editor windows for a database object (trade group unions, testing data sets).
    /// </summary>
    public abstract class EditorWindowBase : TradingDialogWindowBase
    {
    }
}
