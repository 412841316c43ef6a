namespace Views
{
    /// <summary>
    /// Base of the account transaction editor window.
    /// </summary>
    public abstract class IWindowBase : TradingDialogs
    {
    }
}
