/*
 * Models a new sale against one open trade. The quantity to sell starts at the given value, or at
 * zero, and later changes go through SetProperty so bound views are notified.
 */
using System.Linq.Expressions;
using PortfolioManager.Common;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.BusinessModel.UserSellQuantity
{
    public class NewUserSellQuantity : UserSellQuantityBase
    {
        private decimal _quantityToSell;

        public NewUserSellQuantity(IBusinessModelState businessModelState, OpenTradeQuantityObject openTradeQuantityObject, decimal quantityToSell) : base(businessModelState, openTradeQuantityObject)
        {
            // Assigned straight to the field rather than through SetProperty, so construction
            // raises no change notification.
            _quantityToSell = quantityToSell;
        }

        /// <summary>
        /// A new sale row starts with nothing to sell until the user enters a quantity.
        /// </summary>
        public NewUserSellQuantity(IBusinessModelState businessModelState, OpenTradeQuantityObject openTradeQuantityObject) : this(businessModelState, openTradeQuantityObject, 0m)
        {
        }

        /// <summary>
        /// None of this sale is stored yet, so the whole sold total, pending included, counts as
        /// already sold. The edit case instead subtracts its own stored quantity.
        /// </summary>
        public override decimal QuantitySold => OpenTradeQuantityObject.QuantitySoldWithPendingIncluded;

        public override decimal QuantityToSell
        {
            get => _quantityToSell;
            // SetProperty gets the field by reference so it can update it. The anonymous object is
            // built before the call, so it holds the value from before the update.
            set => SetProperty(ref _quantityToSell, value, () => GetPropertyName(() => QuantityToSell), new { QuantityToSell });
        }
    }
}
