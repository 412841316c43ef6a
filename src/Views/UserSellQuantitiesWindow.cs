using DevExpress.Xpf.Core;
using PortfolioManager.BusinessModel.UserSellQuantity;

namespace Views
{
    /// <summary>
    /// The window the close-trade windows open on the quantities to sell from each open position.
    /// No file of the program says how it lays them out, so it is the plain window, with the list as
    /// its data context and no content.
    /// </summary>
    [ViewName("UserSellQuantities")]
    public sealed class UserSellQuantitiesWindow : DXWindow
    {
        public UserSellQuantitiesWindow(UserSellQuantitiesList sellQuantities)
        {
            DataContext = sellQuantities;
        }
    }
}
