/*
 * Holds the bindable inputs of a stock split adjustment: the stock ticker, the effective time, the
 * old and new quantities, the rounding mode and whether the split applies to all users. Each
 * setter passes its backing field by reference, plus a lambda naming the property, to SetProperty
 * from the base class.
 */
using System;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.UI.Window.Trade.Adjustment.StockSplit
{
    public class StockSplitModel : SimpleBindableObject
    {
        private StockTickerObject stockTickerObject;
        private DateTime effectiveDateTime;
        private decimal originalQuantity;
        private decimal newQuantity;
        private RoundingType roundingType;
        private bool applyToAllUsers;

        public StockSplitModel()
        {
            // Uses the local current date and time, including the time of day, not only the date.
            EffectiveDateTime = DateTime.Now;
            // Rounding starts as Down. Both quantities start at zero, and the selected ticker
            // stays null until the form sets it.
            RoundingType = RoundingType.Down;
        }

        public StockTickerObject SelectedStockTickerObject
        {
            get => stockTickerObject;
            set => SetProperty(ref stockTickerObject, value, () => SelectedStockTickerObject);
        }

        public DateTime EffectiveDateTime
        {
            get => effectiveDateTime;
            set => SetProperty(ref effectiveDateTime, value, () => EffectiveDateTime);
        }

        /// <summary>
        /// The original and new quantities are kept exactly as given; nothing in this model relates
        /// one to the other.
        /// </summary>
        public decimal OriginalQuantity
        {
            get => originalQuantity;
            set => SetProperty(ref originalQuantity, value, () => OriginalQuantity);
        }

        public decimal NewQuantity
        {
            get => newQuantity;
            set => SetProperty(ref newQuantity, value, () => NewQuantity);
        }

        public RoundingType RoundingType
        {
            get => roundingType;
            set => SetProperty(ref roundingType, value, () => RoundingType);
        }

        public bool ApplyToAllUsers
        {
            get => applyToAllUsers;
            set => SetProperty(ref applyToAllUsers, value, () => ApplyToAllUsers);
        }
    }
}
