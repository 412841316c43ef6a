/*
 * Grid view layouts: a basic grid or a pivot grid.
 */
namespace PortfolioManager.DatabaseModel
{
    public enum LayoutType
    {
        BasicGridView,
        PivotGridView
    }
}
