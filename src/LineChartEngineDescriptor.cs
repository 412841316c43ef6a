/*
 * Describes a line chart engine whose key text is a localized format string filled with the engine
 * type once, at construction.
 */
using PortfolioManager.UI.Chart.Line;

public sealed class LineChartEngineDescriptor : ChartEngine
{
	public override string KeyText() => EngineLabel();

	public string EngineLabel()
	{
		return this.engineLabel;
	}

	public LineChartEngineDescriptor(LineChartEngineType engineType)
	{
		this.engineLabel = string.Format(ResourceStrings.Lookup(-467482883), engineType);
	}

	private readonly string engineLabel;
}
