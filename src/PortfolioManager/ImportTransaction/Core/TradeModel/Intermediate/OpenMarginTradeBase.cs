/*
 * Abstract base for the forex, futures and share-margin trade classes, holding a fixed-margin flag
 * and a leverage-or-margin amount, both set through SetProperty; identifiers, instrument type and
 * validation are left to derived classes.
 */
namespace PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate
{
    using Exceptions;
    using PortfolioManager.DatabaseModel;
    using Validation.Validator;

    public abstract class OpenMarginTradeBase : OpenTradeBase
    {
        private bool _isFixedMargin;
        
        private decimal _leverageOrMarginPerContract;

        public bool IsFixedMargin
        {
            get => _isFixedMargin;

            set => SetProperty(ref _isFixedMargin, value, () => IsFixedMargin);
        }

        public decimal LeverageOrMarginPerContract
        {
            get => _leverageOrMarginPerContract;

            set => SetProperty(ref _leverageOrMarginPerContract, value, () => LeverageOrMarginPerContract);
        }
    }
}
