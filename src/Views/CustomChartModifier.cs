using SciChart.Charting.ChartModifiers;

namespace Views
{
    /// <summary>
    /// The stock chart's own modifier, next to its zoom, rollover and legend modifiers. No file of
    /// the program says what it does, so it is the plain modifier, with no behaviour.
    /// </summary>
    public sealed class CustomChartModifier : ChartModifierBase
    {
    }
}
