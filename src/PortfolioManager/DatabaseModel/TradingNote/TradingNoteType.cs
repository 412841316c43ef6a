/*
 * Category of a trading note: other, news or strategy.
 */
namespace PortfolioManager.DatabaseModel.TradingNote
{
    public enum TradingNoteType
    {
        Other,
        News,
        Strategy
    }
}
