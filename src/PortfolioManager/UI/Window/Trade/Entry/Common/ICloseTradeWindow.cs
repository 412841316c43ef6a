/*
 * Trade window for closing a trade. It adds the business-model state, the close trade object, an
 * open trade object and the user's list of sell quantities.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.BusinessModel.UserSellQuantity;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.UI.Window.Trade.Entry.Common
{
    public interface ICloseTradeWindow :
        ITradeWindow
    {
        IBusinessModelState BusinessModelState { get; }
        CloseTradeBaseObject CloseTradeBaseObject { get; }
        OpenTradeBaseObject OpenTradeBaseObject { get; }
        UserSellQuantitiesList UserSellQuantitiesList { get; }
   }
}
