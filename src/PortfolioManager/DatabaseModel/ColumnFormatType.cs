/*
 * Formats a column can use: standard, HTML, decimal, integer or percent.
 */
namespace PortfolioManager.DatabaseModel
{
    public enum ColumnFormatType
    {
        Standard,
        Html,
        Decimal,
        Integer,
        Percent
    }
}
