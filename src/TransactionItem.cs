/*
 * Business-model view of one account transaction record, exposing its account, conversion rate and
 * signed amounts. These four values are built lazily by DeferredValue factories set up in the
 * constructor, so the cache lookups and the arithmetic run only when a property is first read.
 * Equality compares the record's type-safe ID, and a thread transition rebinds the account only if
 * it was already loaded.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

public sealed class TransactionItem : BusinessModelMember, IAccountTransaction, IBusinessModelMember, IDispatcherBinding
{
   /// <summary>
   /// Source record; every derived value reads from it through the AccountTransactionObject
   /// property.
   /// </summary>
   private readonly AccountTransactionObject         _accountTransactionObject;
   private DeferredValue<Account>                    _account;
   private DeferredValue<ICurrencyConversion>        _currencyConversionRate;
   private DeferredValue<Money>                      _amount;
   private DeferredValue<Money>                      _amountInCurrency;

   public TransactionItem(IBusinessModelState businessModelCache, AccountTransactionObject accountTransactionObject)
      : base(businessModelCache)
   {
      _accountTransactionObject = accountTransactionObject;
                                                                   
      InitializeObject();
   }

   private void InitializeObject()
   {
      _currencyConversionRate = new DeferredValue<ICurrencyConversion>(() => BusinessModelState.BusinessModelCache.GetCurrencyConversionRate(BusinessModelState, AccountTransactionObject.CurrencyConversionRateObject));
      _account                = new DeferredValue<Account>(() => BusinessModelState.BusinessModelCache.GetAccount(BusinessModelState, AccountTransactionObject.AccountObject));   
      // Reading Amount also forces the conversion rate, whose BaseCurrency becomes the money's
      // currency.
      _amount                 = new DeferredValue<Money>(() =>
                                                {
                                                   // Credit keeps the stored amount positive and any
                                                   // other type negates it; for example, a debit of 100
                                                   // becomes -100.
                                                   var amount = (AccountTransactionObject.AccountTransactionType == AccountTransactionType.Credit ? AccountTransactionObject.Amount : AccountTransactionObject.Amount * -1);
                                                   return new Money(CurrencyConversionRate.BaseCurrency, amount);
                                                }); 

      _amountInCurrency       = new DeferredValue<Money>(() =>
                                                {
                                                   var amount = (AccountTransactionObject.AccountTransactionType == AccountTransactionType.Credit ? AccountTransactionObject.Amount : AccountTransactionObject.Amount * -1);
                                                   // The rate comes from the raw record's
                                                   // ConversionRate, while the currency comes from the
                                                   // resolved conversion; for example, -100 at a rate
                                                   // of 1.5 gives -150 in QuoteCurrency.
                                                   return new Money(CurrencyConversionRate.QuoteCurrency, amount * AccountTransactionObject.CurrencyConversionRateObject.ConversionRate);
                                                }); 
   }

   public AccountTransactionObject AccountTransactionObject { get { return _accountTransactionObject; } }

   public Account Account { get { return _account.Value; } }

   public DateTime TransactionDate { get { return AccountTransactionObject.TransactionDate; } }

   public ICurrencyConversion CurrencyConversionRate { get { return _currencyConversionRate.Value; } }

   public Money Amount { get { return _amount.Value; } }

   public Money AmountInAccountCurrency { get { return _amountInCurrency.Value; } }

   public string Category { get { return AccountTransactionObject.Category; } }

   public string Description { get { return AccountTransactionObject.Description; } }

   public override bool Equals(object obj)
   {
      // The runtime types must match exactly; null or any other type yields false.
      if ((obj != null) && (GetType() == obj.GetType()))
      {
         var transaction = (TransactionItem)obj;

         return AccountTransactionObject.TypeSafeAccountTransactionObjectID == transaction.AccountTransactionObject.TypeSafeAccountTransactionObjectID;
      }

      return false;
   }

   public override int GetHashCode()
   {
      return AccountTransactionObject.Oid.GetHashCode();
   }

   protected override void OnTransitionFromThread(Dispatcher dispatcher, ConditionalWeakTable<IDispatcherBinding, object> itemsTransitioned)
   {
      // The base transition runs first, then the loaded account is bound to the same dispatcher
      // and the same shared table.
      base.OnTransitionFromThread(dispatcher, itemsTransitioned);

      // The check keeps the transition from triggering the account lookup when Account has not
      // been read yet.
      if (_account.IsValueCreated()) Account.BindDispatcher(dispatcher, itemsTransitioned);
   }
}
