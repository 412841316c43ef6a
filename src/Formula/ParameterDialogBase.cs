namespace Views
{
    /// <summary>
    /// The window a "new parameter" dialog derives from.
    /// </summary>
    public abstract class ParameterDialogBase : TradingDialogs
    {
    }
}
