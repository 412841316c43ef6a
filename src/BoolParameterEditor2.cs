using PortfolioManager.DatabaseModel.Formula;

public sealed class BoolParameterEditor2 : ParameterObjectViewModel<BoolParameterObject>
{
    /// <summary>
    /// Caption shown for the boolean parameter editor.
    /// </summary>
    public override string Title => "Values";
}
