namespace PortfolioManager.DatabaseModel
{
    public enum OpenTradeSoldStatus
    {
        /// <summary>
        /// An OpenTrade that does not have sufficient related CloseTrades to
        /// cover the quantity.
        /// </summary>
        None,
        /// <summary>
        /// An OpenTrade that fully covers the quantity with related CloseTrades.
        /// </summary>
        Sold,
        /// <summary>
        /// Pending has no description here, unlike None and Sold.
        /// </summary>
        Pending
    }
}
