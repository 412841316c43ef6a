/*
 * Holds the editable fields of one imported trade and checks them. Setters go through SetProperty,
 * and QuantityUnassigned is refreshed both when Quantity changes, through the dependency tree, and
 * when the inherited close-trade quantities change, through a lazy link set up in the constructor.
 * Expense and note lists are tied to the trade by binders that point each item back at it.
 * Validate clears ValidationErrors, asks the subclass for a validator and copies its errors in,
 * while MappingErrors is left untouched there.
 */
using DevExpress.Xpf.Grid;
using Newtonsoft.Json;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Validation;
using PortfolioManager.Validation.Validator;
using System;
using System.Linq;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
    public abstract class ImportTradeBase : TradeBase, IValidatable, ITradeRecord
    {
        /// <summary>
        /// Kept apart from ValidationErrors, so running Validate never clears errors recorded here.
        /// </summary>
        public Errors MappingErrors { get; }
        public Errors ValidationErrors { get; }
        public abstract InstrumentType InstrumentType { get; }

        public PositionType PositionType { get => _PositionType; set { SetProperty(ref _PositionType, value, () => PositionType); } }
        private PositionType _PositionType;

        public TickerBaseObject TickerBaseObject { get => _TickerBaseObject; set { SetProperty(ref _TickerBaseObject, value, () => TickerBaseObject); } }
        private TickerBaseObject _TickerBaseObject;

        public AccountObject AccountObject { get => _AccountObject; set { SetProperty(ref _AccountObject, value, () => AccountObject); } }
        private AccountObject _AccountObject;

        public DateTime TransactionDateTime { get => _TransactionDateTime; set { SetProperty(ref _TransactionDateTime, value, () => TransactionDateTime); } }
        private DateTime _TransactionDateTime;

        public decimal Price { get => _Price; set { SetProperty(ref _Price, value, () => Price); } }
        private decimal _Price;

        public decimal Quantity { get => _Quantity; set { SetProperty(ref _Quantity, value, () => Quantity); } }
        private decimal _Quantity;

        private readonly CurrencyConversionRate _CurrencyConversionRate;
        public CurrencyConversionRate CurrencyConversionRate =>_CurrencyConversionRate;

        public CustomBindingList<ImportTradeExpense> ImportTradeExpenses  { get => _ImportTradeExpenses; }
        
        private readonly CustomBindingList<ImportTradeExpense> _ImportTradeExpenses;

        public CustomBindingList<ImportTradingNote> ImportTradingNotes => _ImportTradingNotes;

        private readonly CustomBindingList<ImportTradingNote> _ImportTradingNotes;

        private readonly ListChangeBinder<ImportTradeExpense, ImportTradeBase> _ImportTradeExpensesRelationship;

        private readonly ListChangeBinder<ImportTradingNote, ImportTradeBase> _ImportTradingNotesRelationship;

        protected ImportTradeBase()
        {
            MappingErrors = new Errors();
            ValidationErrors = new Errors();
            _CurrencyConversionRate = new CurrencyConversionRate();
            _ImportTradeExpenses = new CustomBindingList<ImportTradeExpense>();
            _ImportTradingNotes = new CustomBindingList<ImportTradingNote>();
            // Each binder runs its lambda to set the item's ImportTradeBase to this trade, so
            // expenses and notes in the lists point back at the trade that owns them.
            _ImportTradeExpensesRelationship = new ListChangeBinder<ImportTradeExpense, ImportTradeBase>(this, ImportTradeExpenses, (a, b) => a.ImportTradeBase = b);
            _ImportTradingNotesRelationship = new ListChangeBinder<ImportTradingNote, ImportTradeBase>(this, ImportTradingNotes, (a, b) => a.ImportTradeBase = b);
            PropertyChangedLinks links = GetPropertyChangedLinks();
            // A change to the reduced close-trade quantity raises a change for QuantityUnassigned;
            // the Quantity dependency alone would not cover edits to the close-trade quantities.
            links.SubscribeLazy<ImportTradeBase, decimal, decimal>(this, x => x.CloseTradeQuantities.Reduce().Quantity, () => QuantityUnassigned);
        }

        /// <summary>
        /// Example: Quantity 100 with close-trade quantities 30 and 20 gives 50. With no
        /// close-trade quantities it equals Quantity, and it drops below zero if they add up to
        /// more than Quantity.
        /// </summary>
        public decimal QuantityUnassigned { get => Quantity - CloseTradeQuantities.Sum(q => q.Quantity); }

        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree)
        {
            // The base registration runs first so inherited dependencies stay in the tree
            // alongside this one.
            base.InitializePropertyDependencyTree(propertyDependencyTree);
            this
                .PropertyChangeDependsOn(propertyDependencyTree, () => QuantityUnassigned, () => Quantity);
        }

        /// <summary>
        /// Validate reads the returned validator's Errors at once without running it, so the checks
        /// must already be done when it is returned.
        /// </summary>
        protected abstract ValidatorBase GetValidator();
        public bool Validate()
        {
            // Cleared first so errors from an earlier run do not linger; the result is true only
            // when the new validator reports none.
            this.ValidationErrors.Clear();
            ValidatorBase _Validator = GetValidator();
            if (_Validator.Errors.HasErrors)
                this.ValidationErrors.AddErrors(_Validator.Errors);
            return !_Validator.Errors.HasErrors;
        }
    }
}
