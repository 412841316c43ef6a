namespace Views
{
    /// <summary>
    /// Base of the new/edit custom grid column dialogs: the column's name, description, formula
    /// (from the formulas of the grid's target), format, value type and shown flag.
    /// </summary>
    public abstract partial class CustomGridColumnWindowBase : TradingDialogs
    {
        protected CustomGridColumnWindowBase()
        {
            InitializeComponent();
        }
    }
}
