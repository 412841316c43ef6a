/*
 * Holds the fields of one imported trade before it is saved, as an abstract base whose subclasses
 * supply the instrument type, market and ticker identifiers and the validator. Each setter goes
 * through SetProperty of the bindable base. The expense and note lists are tied to the trade by
 * binders that set each item's TradeBase back to this trade. Validate rebuilds ValidationErrors
 * from a fresh validator and leaves MappingErrors alone.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;
using PortfolioManager.Validation.Validator;
using System;
using PortfolioManager.Core;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Intermediate;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate
{
	public abstract class TradeBase : SimpleBindableObject, IValidatable
	{
		/// <summary>
		/// Kept in a field so the binder linking TradeExpenses items to this trade lives as long as
		/// the trade does.
		/// </summary>
		private readonly ListChangeBinder<TradeExpense, TradeBase> _tradeExpensesBinder;

		private readonly ListChangeBinder<TradingNote, TradeBase> _tradingNotesBinder;

		/// <summary>
		/// Errors from mapping input into the trade; nothing in this class fills or clears it.
		/// </summary>
		private readonly Errors _mappingErrors;

		private readonly Errors _validationErrors;

		private bool _isExpanded;

		private PositionType _positionType;

		private string _marketName;

		private string _tickerSymbol;

		private DateTime _transactionDate;

		private decimal _price;

		private decimal _quantity;

		private decimal? _currencyConversionRate;

		public abstract InstrumentType InstrumentType { get; }

		public abstract MarketIdentifier MarketIdentifier { get; }

		public abstract TickerIdentifier TickerIdentifier { get; }

		protected abstract ValidatorBase GetValidator();

		/// <summary>
		/// Market name and ticker start as empty strings rather than null. The lists are created
		/// before the binders because the binders take them as arguments.
		/// </summary>
		protected TradeBase()
		{
			_mappingErrors = new Errors();
			_validationErrors = new Errors();
			_marketName = string.Empty;
			_tickerSymbol = string.Empty;
			TradeExpenses = new CustomBindingList<TradeExpense>();
			TradingNotes = new CustomBindingList<TradingNote>();
			// The delegate gets an item and this trade and sets the item's TradeBase, so an
			// expense in the list can reach its owning trade.
			_tradeExpensesBinder = new ListChangeBinder<TradeExpense, TradeBase>(this, TradeExpenses, delegate(TradeExpense a, TradeBase b)
			{
				a.TradeBase = b;
			});
			_tradingNotesBinder = new ListChangeBinder<TradingNote, TradeBase>(this, TradingNotes, delegate(TradingNote a, TradeBase b)
			{
				a.TradeBase = b;
			});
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

		public PositionType PositionType
		{
			get
			{
				return _positionType;
			}
			set
			{
				SetProperty(ref _positionType, value, () => PositionType);
			}
		}

		public string MarketName
		{
			get
			{
				return _marketName;
			}
			set
			{
				SetProperty(ref _marketName, value, () => MarketName);
			}
		}

		public string TickerSymbol
		{
			get
			{
				return _tickerSymbol;
			}
			set
			{
				SetProperty(ref _tickerSymbol, value, () => TickerSymbol);
			}
		}

		public DateTime TransactionDateTime
		{
			get
			{
				return _transactionDate;
			}
			set
			{
				SetProperty(ref _transactionDate, value, () => TransactionDateTime);
			}
		}

		public decimal Price
		{
			get
			{
				return _price;
			}
			set
			{
				SetProperty(ref _price, value, () => Price);
			}
		}

		public decimal Quantity
		{
			get
			{
				return _quantity;
			}
			set
			{
				SetProperty(ref _quantity, value, () => Quantity);
			}
		}

		public decimal? CurrencyConversionRate
		{
			get
			{
				return _currencyConversionRate;
			}
			set
			{
				SetProperty(ref _currencyConversionRate, value, () => CurrencyConversionRate);
			}
		}

		public CustomBindingList<TradeExpense> TradeExpenses { get; }

		public CustomBindingList<TradingNote> TradingNotes { get; }

		/// <summary>
		/// Clears ValidationErrors first so repeated calls don't pile up old messages, then copies
		/// in the subclass validator's errors; returns true only when it reports none.
		/// </summary>
		public bool Validate()
		{
			ValidationErrors.Clear();
			// Only Errors is read from the returned validator, so it must already hold its
			// findings when GetValidator returns.
			ValidatorBase validator = GetValidator();
			if (validator.Errors.HasErrors)
			{
				ValidationErrors.AddErrors(validator.Errors);
			}
			return !validator.Errors.HasErrors;
		}
	}
}
