namespace Views
{
    /// <summary>
    /// Base of the currency windows.
    /// </summary>
    public abstract class ViewWindowBase : LoggedDxWindow
    {
    }
}
