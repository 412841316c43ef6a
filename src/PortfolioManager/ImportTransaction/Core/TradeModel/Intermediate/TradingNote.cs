/*
 * Holds one trading note for import: its text, a TradeBase and an IsExpanded flag, each set
 * through the base class's SetProperty. It keeps two separate error collections, one for mapping
 * and one for validation. Validate rebuilds only the validation errors by running a
 * TradingNoteValidator over the note. It returns true only when that validator reports no errors.
 * Validate never reads or changes the mapping errors.
 */
namespace PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate
{
    using PortfolioManager.Util.Binding;
    using PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Intermediate;

    public class TradingNote : SimpleBindableObject
    {
        /// <summary>
        /// Kept apart from _validationErrors, so clearing one collection in Validate leaves the
        /// other intact.
        /// </summary>
        private readonly PortfolioManager.Util.Errors _mappingErrors;
        private readonly PortfolioManager.Util.Errors _validationErrors;

        private bool _isExpanded;
        private TradeBase _tradeBase;
        private string _text;

        public TradingNote()
        {
            _mappingErrors = new PortfolioManager.Util.Errors();
            _validationErrors = new PortfolioManager.Util.Errors();
        }
        
        public PortfolioManager.Util.Errors MappingErrors => _mappingErrors;

        public PortfolioManager.Util.Errors ValidationErrors => _validationErrors;

        public bool IsExpanded
        {
            get => _isExpanded;

            set => SetProperty(ref _isExpanded, value, () => IsExpanded);
        }

        public TradeBase TradeBase
        {
            get => _tradeBase;

            set => SetProperty(ref _tradeBase, value, () => TradeBase);
        }

        public string Text
        {
            get => _text;

            set => SetProperty(ref _text, value, () => Text);
        }

        public bool Validate()
        {
            // Cleared first so errors from an earlier call don't carry over into this result.
            ValidationErrors.Clear();

            // The validator is handed this note and no other method is called on it, so its Errors
            // are read straight after construction.
            var validator = new TradingNoteValidator(this);

            if (validator.Errors.HasErrors)
            {
                ValidationErrors.AddErrors(validator.Errors);
            }

            return !validator.Errors.HasErrors;
        }
    }
}
