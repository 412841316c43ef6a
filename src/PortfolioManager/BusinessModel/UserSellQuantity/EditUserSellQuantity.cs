/*
 * Lets the user change an existing sale's quantity against one open trade. It starts from the
 * stored closing quantity and routes new entries through SetProperty so bound views are notified.
 */
using System.Linq.Expressions;
using PortfolioManager.Common;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.BusinessModel.UserSellQuantity
{
    public class EditUserSellQuantity : UserSellQuantityBase
    {
        private readonly CloseTradeQuantityObject _closeTradeQuantityObject;
        private decimal _quantityToSell;

        public EditUserSellQuantity(IBusinessModelState businessModelState, OpenTradeQuantityObject openTradeQuantityObject, CloseTradeQuantityObject closeTradeQuantityObject) : base(businessModelState, openTradeQuantityObject)
        {
            _closeTradeQuantityObject = closeTradeQuantityObject;
            // Copied once. Later edits change only _quantityToSell and leave the stored closing
            // quantity as it was.
            _quantityToSell = closeTradeQuantityObject.Quantity;
        }

        public CloseTradeQuantityObject CloseTradeQuantityObject => _closeTradeQuantityObject;

        /// <summary>
        /// Removes this sale's stored quantity from the total sold, pending included, so the sale
        /// being edited is not counted. For example, 100 sold in all with this sale at 30 gives 70.
        /// </summary>
        public override decimal QuantitySold => OpenTradeQuantityObject.QuantitySoldWithPendingIncluded - CloseTradeQuantityObject.Quantity;

        public override decimal QuantityToSell
        {
            get => _quantityToSell;
            set => SetProperty(ref _quantityToSell, value, () => GetPropertyName(() => QuantityToSell), new { QuantityToSell });
        }
    }
}
