namespace Views
{
    /// <summary>
    /// Base of the dialog that creates an output field formula.
    /// </summary>
    public abstract class ViewWindow : TradingDialogs
    {
    }
}
