/// <summary>
/// Builds the chart-engine command text once, when the label is constructed.
/// </summary>
public sealed class EngineTypeLabel : ChartEngine
{
    public EngineTypeLabel(PortfolioManager.UI.Chart.Bar.BarChartEngineType engineType)
    {
        // The engine type is formatted through its ToString, so renaming an enum member changes
        // this text.
        this.command = string.Format("setchartengine: {0}", engineType);
    }

    public override string KeyText() => GetLabel();

    public string GetLabel()
    {
        return this.command;
    }

    private readonly string command;
}
