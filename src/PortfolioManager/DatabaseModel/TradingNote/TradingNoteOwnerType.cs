/*
 * What a trading note is attached to: nothing, an open trade or a close trade.
 */
namespace PortfolioManager.DatabaseModel.TradingNote
{
    public enum TradingNoteOwnerType
    {
        None,
        OpenTrade,
        CloseTrade
    }
}
