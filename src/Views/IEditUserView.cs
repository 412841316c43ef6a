namespace Views
{
    /// <summary>
    /// Base of the user windows; the trading dialogs answer the currency loads the user editor asks for.
    /// </summary>
    public abstract class IEditUserView : TradingDialogs
    {
    }
}
