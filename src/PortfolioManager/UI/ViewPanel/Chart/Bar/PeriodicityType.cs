/*
 * Bar chart grouping periods: weekly, monthly, quarterly or yearly.
 */
namespace PortfolioManager.UI.ViewPanel.Chart.Bar
{
    public enum PeriodicityType
    {
        Weekly,
        Monthly,
        Quarterly,
        Yearly,
    }
}
