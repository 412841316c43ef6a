/*
 * Wraps a stored AccountObject for the business model, exposing its name, description, status,
 * currency, opening balance as Money, and its transaction list. The currency and transaction list
 * are built lazily through DeferredValue. However, initialize reads Currency at once to form the
 * opening balance, so the currency is resolved at construction. Equality depends on the stored
 * account's ID rather than on the instance.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel
{
	public class Account : BusinessModelMember
	{
		private readonly AccountObject _accountObject;

		private DeferredValue<Currency> _currency;
		private Money _initialInvestment;
		private DeferredValue<AccountTransactionsList> _accountTransactions;
		
		public Account(IBusinessModelState businessModelState, AccountObject accountObject) : base(businessModelState)
		{
			_accountObject = accountObject;
			this.initialize();
		}

		public void initialize()
		{
			_currency = new DeferredValue<Currency>(() => BusinessModelState.BusinessModelCache.GetCurrency(AccountObject.CurrencyObject));
			_initialInvestment = new Money(Currency, AccountObject.InitialBalance);
			_accountTransactions = new DeferredValue<AccountTransactionsList>(() => new AccountTransactionsList(BusinessModelState, AccountObject, false));
		}

		public AccountObject AccountObject
		{
			get { return _accountObject; }
		}

		public Currency Currency
		{
			get { return _currency.Value; }
		}

		public string Name
		{
			get { return AccountObject.Name; }
		}

		public string Description
		{
			get { return String.IsNullOrWhiteSpace(AccountObject.Description) ? "" : AccountObject.Description; }
		}

		public AccountStatusType Status
		{
			get { return AccountObject.Status; }
		}

		public Money InitialBalance
		{
			get { return _initialInvestment; }
		}

		public AccountTransactionsList AccountTransactions
		{
			get { return _accountTransactions.Value; }
		}

		/// <summary>
		/// Only objects of the exact same runtime type are compared, so a subclass instance never
		/// equals an Account even with the same ID; null gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			bool result = false;

			if (obj != null)
			{
				if (GetType() == obj.GetType())
				{
					Account account = (Account)obj;

					result = AccountObject.TypeSafeAccountObjectID == account.AccountObject.TypeSafeAccountObjectID;
				}
			}

			return result;
		}

		public override int GetHashCode()
		{
			return AccountObject.Oid.GetHashCode();
		}

		/// <summary>
		/// The transaction list is rebound to the new dispatcher only if it has already been
		/// created, so a thread transition never forces it to load.
		/// </summary>
		protected override void OnTransitionFromThread(Dispatcher newThreadDispatcher,
			 ConditionalWeakTable<IDispatcherBinding, object> objectsVisited)
		{
			base.OnTransitionFromThread(newThreadDispatcher, objectsVisited);

			if (_accountTransactions.IsValueCreated())
				AccountTransactions.BindDispatcher(newThreadDispatcher, objectsVisited);
		}
	}
}
