namespace Views
{
    /// <summary>
    /// Base of the dialog that edits an output field formula.
    /// </summary>
    public abstract class OutputFieldFormulaWindow : TradingDialogs
    {
    }
}
