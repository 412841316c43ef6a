namespace PortfolioManager.BusinessModel
{
    public partial class TradesList : FilterableBusinessModelList<TradeBase>
    {
    }
}
