/*
 * Holds one expense of an imported trade: its type, amount and a TradeBase reference back to the
 * owning trade, which the trade's list binder sets. Validate builds a TradeExpenseValidator on
 * this expense and copies its errors into ValidationErrors, returning whether there were none.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;
using PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Intermediate;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate
{
	public class TradeExpense : SimpleBindableObject
	{
		private readonly Errors _mappingErrors;

		private readonly Errors _validationErrors;

		private bool _isExpanded;

		/// <summary>
		/// Back-reference to the owning trade; null until something such as TradeBase's binder sets
		/// it.
		/// </summary>
		private TradeBase _tradeBase;

		private TradeExpenseType _tradeExpenseType;

		private decimal _amount;

		public TradeExpense()
		{
			_mappingErrors = new Errors();
			_validationErrors = new Errors();
		}

		public Errors MappingErrors
		{
			get
			{
				return _mappingErrors;
			}
		}

		public Errors ValidationErrors
		{
			get
			{
				return _validationErrors;
			}
		}

		public bool IsExpanded
		{
			get
			{
				return _isExpanded;
			}
			set
			{
				SetProperty(ref _isExpanded, value, () => IsExpanded);
			}
		}

		public TradeBase TradeBase
		{
			get
			{
				return _tradeBase;
			}
			set
			{
				SetProperty(ref _tradeBase, value, () => TradeBase);
			}
		}

		public TradeExpenseType TradeExpenseType
		{
			get
			{
				return _tradeExpenseType;
			}
			set
			{
				SetProperty(ref _tradeExpenseType, value, () => TradeExpenseType);
			}
		}

		public decimal Amount
		{
			get
			{
				return _amount;
			}
			set
			{
				SetProperty(ref _amount, value, () => Amount);
			}
		}

		public bool Validate()
		{
			// Clearing first means the result reflects only this run. The validator's errors are
			// read right after construction, so its constructor must do the checks. MappingErrors
			// is left as it was.
			ValidationErrors.Clear();
			TradeExpenseValidator validator = new TradeExpenseValidator(this);
			if (validator.Errors.HasErrors)
			{
				ValidationErrors.AddErrors(validator.Errors);
			}
			return !validator.Errors.HasErrors;
		}
	}
}
