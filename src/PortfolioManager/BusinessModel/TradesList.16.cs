namespace PortfolioManager.BusinessModel
{
    public partial class TradesList : BusinessModelList<TradeBase>
    {
    }
}
