using System;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.Presenter.Trade.Adjustment.Universal
{
    /// <summary>
    /// Bindable model holding the settings of an adjustment for the view.
    /// </summary>
    public class AdjustmentModel : SimpleBindableObject
    {
        #region Private Members
        private StockTickerObject _selectedStockTickerObject;
        private DateTime _effectiveDateTime;
        private RoundingType _quantityRoundingType;
        private QuantityAdjustmentType _quantityAdjustmentType;
        private decimal _quantityAdjustmentPercentage;
        private CostBasisAdjustmentType _costBasisAdjustmentType;
        private decimal _costBasisAdjustmentValue;
        /// <summary>
        /// Left false by the constructor, so an adjustment covers one user's scope unless the user
        /// opts in.
        /// </summary>
        private bool _applyToAllUsers;
        /// <summary>
        /// Never set by the constructor, so the note stays null until the view writes to it.
        /// </summary>
        private string _description;
        #endregion

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public AdjustmentModel()
        {
            // The effective date starts at the moment the model is built, including the time of
            // day, so a view showing only the date still carries that time.
            EffectiveDateTime = DateTime.Now;
            // New adjustments start with quantities rounded down, so a fractional result never
            // raises the holding unless the user picks another rounding.
            QuantityRoundingType = RoundingType.Down;
            QuantityAdjustmentType = QuantityAdjustmentType.Percentage;
            // The percentage starts at 1, so the quantity setting begins at that value until the
            // user changes it.
            QuantityAdjustmentPercentage = 1M;
            CostBasisAdjustmentType = CostBasisAdjustmentType.Percentage;
            // The cost basis value also starts at 1 with the percentage type, in the same way as
            // the quantity setting.
            CostBasisAdjustmentValue = 1M;
        }
        /// <summary>
        /// Selected stock ticker object.
        /// </summary>
        public StockTickerObject SelectedStockTickerObject
        {
            get { return _selectedStockTickerObject; }
            // Each setter goes through SetProperty with the property's own name, so bound views
            // hear of the change; renaming a property means renaming its lambda too.
            set { SetProperty(ref _selectedStockTickerObject, value, () => SelectedStockTickerObject); }
        }
        /// <summary>
        /// Effective date time.
        /// </summary>
        public DateTime EffectiveDateTime
        {
            get { return _effectiveDateTime; }
            set { SetProperty(ref _effectiveDateTime, value, () => EffectiveDateTime); }
        }
        /// <summary>
        /// No rounding, up rounding or down rounding.
        /// </summary>
        public RoundingType QuantityRoundingType
        {
            get { return _quantityRoundingType; }
            set { SetProperty(ref _quantityRoundingType, value, () => QuantityRoundingType); }
        }
        /// <summary>
        /// Quantity or percentage.
        /// </summary>
        public QuantityAdjustmentType QuantityAdjustmentType
        {
            get { return _quantityAdjustmentType; }
            set { SetProperty(ref _quantityAdjustmentType, value, () => QuantityAdjustmentType); }
        }

        /// <summary>
        /// Quantity adjustment percentage.
        /// </summary>
        public decimal QuantityAdjustmentPercentage
        {
            get { return _quantityAdjustmentPercentage; }
            set { SetProperty(ref _quantityAdjustmentPercentage, value, () => QuantityAdjustmentPercentage); }
        }
        /// <summary>
        /// Cost basis adjustment type.
        /// </summary>
        public CostBasisAdjustmentType CostBasisAdjustmentType
        {
            get { return _costBasisAdjustmentType; }
            set { SetProperty(ref _costBasisAdjustmentType, value, () => CostBasisAdjustmentType); }
        }
        /// <summary>
        /// Cost basis adjustment value
        /// </summary>
        public decimal CostBasisAdjustmentValue
        {
            get { return _costBasisAdjustmentValue; }
            set { SetProperty(ref _costBasisAdjustmentValue, value, () => CostBasisAdjustmentValue); }
        }
        /// <summary>
        /// Adjustment applies to all users.
        /// </summary>
        public bool ApplyToAllUsers
        {
            get { return _applyToAllUsers; }
            set { SetProperty(ref _applyToAllUsers, value, () => ApplyToAllUsers); }
        }
        /// <summary>
        /// Description about the adjustment.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, () => Description); }
        }
    }
}
