/*
 * Represents one expense attached to an imported trade as a bindable object, where every settable
 * property stores its value through SetProperty from SimpleBindableObject. Besides name, expense
 * type and amount, it carries paired flags and values for transaction date, account and currency,
 * plus availability flags for two conversion rates held as objects. Mapping errors and validation
 * errors are kept apart; Validate rebuilds only the validation set by running
 * ImportTradeExpenseValidator over the current property values.
 */
using System;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;
using PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Final;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
    public class ImportTradeExpense : SimpleBindableObject
    {
        /// <summary>
        /// Both error collections are readonly and created once in the constructor, so the
        /// MappingErrors and ValidationErrors references never change and anything bound to them
        /// stays attached; nothing in this class writes to mappingErrors.
        /// </summary>
        private readonly Errors mappingErrors;
        private readonly Errors validationErrors;
        private bool isExpanded;

        /// <summary>
        /// Not set by the constructor, so it is null until a caller assigns it.
        /// </summary>
        private ImportTradeBase importTradeBase;
        private string name;
        private TradeExpenseType tradeExpenseType;

        /// <summary>
        /// Each flag is stored independently of the value it pairs with: setting
        /// IsTransactionDateTimeDifferent leaves TransactionDateTime as it was, and the reverse
        /// holds too.
        /// </summary>
        private bool isTransactionDateTimeDifferent;
        /// <summary>
        /// Defaults to DateTime.MinValue until assigned.
        /// </summary>
        private DateTime transactionDateTime;

        private bool isAccountDifferent;
        private AccountObject accountObject;

        private bool isCurrencyDifferent;
        private CurrencyObject currencyObject;
        /// <summary>
        /// Starts at zero; no range is enforced here, so any sign or size is accepted and left to
        /// the validator.
        /// </summary>
        private decimal amount;

        /// <summary>
        /// Both availability flags start false even though the rate objects they describe are
        /// created in the constructor.
        /// </summary>
        private bool isToTradeCurrencyCurrencyConversionRateAvailable;
        private CurrencyConversionRate toTradeCurrencyCurrencyConversionRate;

        private bool isToAccountCurrencyCurrencyConversionRateAvailable;
        private bool isToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate;
        private CurrencyConversionRate toAccountCurrencyCurrencyConversionRate;

        public ImportTradeExpense()
        {
            this.mappingErrors = new Errors();
            this.validationErrors = new Errors();

            // Both rate objects exist from construction, so reading
            // ToTradeCurrencyCurrencyConversionRate or ToAccountCurrencyCurrencyConversionRate
            // never yields null unless a caller later assigns null.
            this.toTradeCurrencyCurrencyConversionRate = new CurrencyConversionRate();
            this.toAccountCurrencyCurrencyConversionRate = new CurrencyConversionRate();

            // Name starts empty rather than null, unlike the account, currency and trade
            // references.
            this.name = string.Empty;
        }

        public Errors MappingErrors => mappingErrors;
        public Errors ValidationErrors => validationErrors;

        public bool IsExpanded
        {
            get => this.isExpanded;
            // The same pattern repeats in every setter: the backing field is passed by reference
            // and the lambda names the property being changed.
            set => SetProperty(ref this.isExpanded, value, () => IsExpanded);
        }

        public ImportTradeBase ImportTradeBase
        {
            get => this.importTradeBase;
            set => SetProperty(ref this.importTradeBase, value, () => ImportTradeBase);
        }

        public string Name
        {
            get => this.name;
            set => SetProperty(ref this.name, value, () => Name);
        }

        public TradeExpenseType TradeExpenseType
        {
            get => this.tradeExpenseType;
            set => SetProperty(ref this.tradeExpenseType, value, () => TradeExpenseType);
        }

        public bool IsTransactionDateTimeDifferent
        {
            get => this.isTransactionDateTimeDifferent;
            set => SetProperty(ref this.isTransactionDateTimeDifferent, value, () => IsTransactionDateTimeDifferent);
        }

        public DateTime TransactionDateTime
        {
            get => this.transactionDateTime;
            set => SetProperty(ref this.transactionDateTime, value, () => TransactionDateTime);
        }

        public bool IsAccountDifferent
        {
            get => this.isAccountDifferent;
            set => SetProperty(ref this.isAccountDifferent, value, () => IsAccountDifferent);
        }

        public AccountObject AccountObject
        {
            get => this.accountObject;
            set => SetProperty(ref this.accountObject, value, () => AccountObject);
        }

        public bool IsCurrencyDifferent
        {
            get => this.isCurrencyDifferent;
            set => SetProperty(ref this.isCurrencyDifferent, value, () => IsCurrencyDifferent);
        }

        public CurrencyObject CurrencyObject
        {
            get => this.currencyObject;
            set => SetProperty(ref this.currencyObject, value, () => CurrencyObject);
        }

        public decimal Amount
        {
            get => this.amount;
            set => SetProperty(ref this.amount, value, () => Amount);
        }

        public bool IsToTradeCurrencyCurrencyConversionRateAvailable
        {
            get => this.isToTradeCurrencyCurrencyConversionRateAvailable;
            set => SetProperty(ref this.isToTradeCurrencyCurrencyConversionRateAvailable, value, () => IsToTradeCurrencyCurrencyConversionRateAvailable);
        }

        public CurrencyConversionRate ToTradeCurrencyCurrencyConversionRate
        {
            get => this.toTradeCurrencyCurrencyConversionRate;
            // Assigning replaces the whole rate object rather than copying values into the
            // existing one.
            set => SetProperty(ref this.toTradeCurrencyCurrencyConversionRate, value, () => ToTradeCurrencyCurrencyConversionRate);
        }

        public bool IsToAccountCurrencyCurrencyConversionRateAvailable
        {
            get => this.isToAccountCurrencyCurrencyConversionRateAvailable;
            set => SetProperty(ref this.isToAccountCurrencyCurrencyConversionRateAvailable, value, () => IsToAccountCurrencyCurrencyConversionRateAvailable);
        }

        public bool IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate
        {
            get => this.isToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate;
            set => SetProperty(ref this.isToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate, value, () => IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate);
        }

        public CurrencyConversionRate ToAccountCurrencyCurrencyConversionRate
        {
            get => this.toAccountCurrencyCurrencyConversionRate;
            set => SetProperty(ref this.toAccountCurrencyCurrencyConversionRate, value, () => ToAccountCurrencyCurrencyConversionRate);
        }

        public bool Validate()
        {
            // Cleared first so errors from an earlier run do not survive; afterwards
            // ValidationErrors reflects only the current state.
            ValidationErrors.Clear();

            // The validator's Errors are read straight after construction with no further call, so
            // it does its checks while being built from this object.
            ImportTradeExpenseValidator validator = new ImportTradeExpenseValidator(this);

            if (validator.Errors.HasErrors)
            {
                ValidationErrors.AddErrors(validator.Errors);
            }

            // The result follows the validator alone: if it reports two errors, both are copied
            // into ValidationErrors and this returns false; with none it returns true and
            // ValidationErrors stays empty.
            return !validator.Errors.HasErrors;
        }
    }
}
