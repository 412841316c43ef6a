/*
 * Exposes one account's transactions as a lazily built, watched collection, plus views, child
 * sources and date-filtered enumerations over it. The constructor pins the account into this
 * source's session and defers the query. The first call to GetTransactions runs it, and
 * CreateTransactionView, ResolveTransactionItem and ResolveTransactionKey all go through
 * GetTransactions. New transactions come from a factory that ties them to the account with a
 * one-to-one rate in the account's currency, and a changed/deleted handler keeps same-currency
 * rates at one. Refresh touches the collection only once it exists.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

public sealed partial class AccountTransactionList : DataSourceBase
{
	/// <summary>
	/// Built on first access to Value; Refresh checks IsValueCreated so that refreshing never
	/// forces the query to run.
	/// </summary>
	private readonly DeferredValue<IObjectCollection<AccountTransactionObject>> accountTransactionDataSource;
	private readonly AccountObject currentAccount;

	public AccountTransactionList(IDataSession session, Boolean cached, AccountObject account) : base(session, cached)
	{
		// This local copy is what the query filter, the factory and EnumerateTransactions all use.
		currentAccount = GetLocalObject(account);
		accountTransactionDataSource = CreateAccountTransactionDataSource(session, currentAccount);
		SubscribeReload(Views.MessageType.ReloadAccountTransactions);
	}

	private static ObjectFactory<AccountTransactionObject> CreateTransactionFactory(AccountObject account)
	{
		return new ObjectFactory<AccountTransactionObject>((unitOfWork, args) =>
		{
			AccountTransactionObject transaction = new AccountTransactionObject(unitOfWork);
			// The account is fetched into the new object's unit of work before it is assigned,
			// since XPO references must belong to the same session as the object that holds them.
			AccountObject reloadedAccount = GetObjectInSession(unitOfWork, account);
			transaction.AccountObject = reloadedAccount;
			// Source and target are the same currency object, so the rule in
			// OnAccountTransactionChanged keeps this rate at one.
			transaction.CurrencyConversionRateObject = new CurrencyConversionRateObject(unitOfWork)
			{
				SourceCurrencyObject = reloadedAccount.CurrencyObject,
				TargetCurrencyObject = reloadedAccount.CurrencyObject,
				ConversionRate = Decimal.One
			};

			return transaction;
		});
	}

	private DeferredValue<IObjectCollection<AccountTransactionObject>> CreateAccountTransactionDataSource(IDataSession session, AccountObject account)
	{
		return new DeferredValue<IObjectCollection<AccountTransactionObject>>(
			() =>
			{
				// The account is compared as it exists in each unit of work, so the filter uses
				// that session's instance.
				IObjectCollection<AccountTransactionObject> result = session.GetCollection<AccountTransactionObject>(unitOfWork =>
					new XPQuery<AccountTransactionObject>(unitOfWork).TransformExpression(accountTransaction => accountTransaction.AccountObject == GetObjectInSession(unitOfWork, account)));
				result.RegisterCollection(typeof(AccountTransactionObject), CreateTransactionFactory(account));
				result.AddChangedHandler(OnAccountTransactionChanged);
				result.AddDeletedHandler(OnAccountTransactionChanged);
				WatchCollection(result,
					helper =>
					{
						// Reloads are not full; items are matched through the id selector, which
						// here is the account's id.
						helper.SetFullReload(false);
						helper.SetIdSelector(accountTransaction => accountTransaction.AccountObject.TypeSafeAccountObjectID.ToStrings());
					}, new[] {Views.MessageType.ReloadAccountTransactions});
				return result;
			});
	}

	/// <summary>
	/// Whenever source and target currency are the same object, the rate is forced back to one, on
	/// the first save and on later ones.
	/// </summary>
	private void OnAccountTransactionChanged(Object sender, ValueEventArgs<AccountTransactionObject> e)
	{
		CurrencyConversionRateObject currencyConversionRateObject = e.GetValue().CurrencyConversionRateObject;
		if (ReferenceEquals(currencyConversionRateObject.SourceCurrencyObject, currencyConversionRateObject.TargetCurrencyObject))
		{
			currencyConversionRateObject.ConversionRate = Decimal.One;
		}
	}

	public IObjectCollection<AccountTransactionObject> GetTransactions()
	{
		return accountTransactionDataSource.Value;
	}

	public IObjectSet<AccountTransactionObject> CreateTransactionView()
	{
		return GetDataSession().CreateQuery<AccountTransactionObject>(GetTransactions());
	}

	public IModelSource<AccountTransactionObject, AccountTransactionObject> ResolveTransactionItem(AccountTransactionObject accountTransaction)
	{
		return GetDataSession().GetChildSource<AccountTransactionObject, AccountTransactionObject>(GetTransactions(), accountTransaction);
	}

	public IReadOnlyModelCollection<AccountTransactionObject, AccountTransactionObject> ResolveTransactionKey(AccountTransactionObject accountTransaction)
	{
		return GetDataSession().GetChildCollection<AccountTransactionObject, AccountTransactionObject>(GetTransactions(), accountTransaction);
	}

	public static ModelChangeLogger<AccountTransactionObject> CreateTransactionSource(UserObject user, IObjectEvents<AccountTransactionObject> events)
	{
		return new ModelChangeLogger<AccountTransactionObject>(user, false, ResourceStrings.GetMessage(-467427350), events);
	}

	public IEnumerable<AccountTransactionObject> EnumerateTransactions(Boolean cached, IDateRange range)
	{
		// The cached flag is passed on as the query's inTransaction argument.
		return GetAccountTransactionObjectsFromAccountByDate(cached, currentAccount, range);
	}

	public override void Refresh()
	{
		if (accountTransactionDataSource.IsValueCreated())
		{
			GetTransactions().Refresh();
		}

		RaiseRefreshed(this, EventArgs.Empty);
	}

	/// <summary>
	/// The account's own deposits and withdrawals within the date range, as the account history lists
	/// them.
	/// </summary>
	public static IEnumerable<AccountTransactionObject> GetAccountTransactionObjectsFromAccountByDate(bool inTransaction, AccountObject account, IDateRange dateRange)
	{
		// Only the account filter goes to the query. After AsEnumerable the date test runs in
		// memory, so every transaction of the account is read before any date is checked.
		return new XPQuery<AccountTransactionObject>(account.Session, inTransaction)
			.Where(t => t.AccountObject == account)
			.AsEnumerable()
			.Where(t => dateRange.IsDateAllowed(t.TransactionDate));
	}
}
