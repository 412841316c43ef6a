/*
 * Pairs an open trade object with an income quantity as a bindable model; the trade is fixed at
 * construction and only the quantity can change.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.Presenter.Income.Common
{
    public class AssignedIncomeQuantityModel : SimpleBindableObject
    {
        private readonly OpenTradeBaseObject openTradeBaseObject;
        private decimal quantity;

        public AssignedIncomeQuantityModel(OpenTradeBaseObject openTradeBaseObject, decimal quantity)
        {
            this.openTradeBaseObject = openTradeBaseObject;
            // The constructor assigns the field directly rather than through SetProperty, unlike
            // later changes made through the Quantity setter.
            this.quantity = quantity;
        }

        public OpenTradeBaseObject OpenTradeBaseObject
        {
            get { return openTradeBaseObject; }
        }

        public decimal Quantity
        {
            get { return quantity; }
            set { SetProperty(ref quantity, value, () => Quantity); }
        }
    }
}
