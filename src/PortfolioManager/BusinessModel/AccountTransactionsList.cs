/*
 * Keeps one account's transactions as a sorted, filterable list and derives totals, a running
 * balance and per-category breakdowns from them. Each derived figure is a DeferredValue built from
 * a compute function plus a subscription callback that resets the cached value when the relevant
 * members of BusinessModels change. GroupedByCategory builds child lists of this same type, and
 * BalanceGroupedByCategory reads their balances, so a change in categories flows from the grouping
 * into the category balances. The filter methods narrow the visible transactions through AddFilter
 * from the base list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PortfolioManager.Misc;
using PortfolioManager.Core;
using PortfolioManager.Util;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel
{
    public class AccountTransactionsList : FilterableBusinessModelList<IAccountTransaction>
    {
        #region Declarations
        private readonly AccountObject _accountObject;
        /// <summary>
        /// When true, Balance starts from zero instead of Account.InitialBalance; the per-category
        /// child lists are created with true so their balance is just the sum of their own
        /// transactions.
        /// </summary>
        private readonly Boolean _isAccountTransactionsTemplate;

        /// <summary>
        /// Resolves the Account through the business model cache on first read; Currency and
        /// InitialBalance for every money total come from here.
        /// </summary>
        public DeferredValue<Account> _account;
        private DeferredValue<Money> _totalCredits;
        private DeferredValue<Money> _totalDebits;
        private DeferredValue<Money> _balance;
        private DeferredValue<Dictionary<string, AccountTransactionsList>> _groupedByCategory;
        private DeferredValue<CategoryBalanceCollection> _balanceGroupedByCategory;
        #endregion


        #region Constructors
        /// <summary>
        /// Loads the account's transactions through AccountTransactionBuilder with a
        /// default-constructed DateRange, then hands them to the private constructor.
        /// </summary>
        public AccountTransactionsList(IBusinessModelState businessModelState, AccountObject accountObject, Boolean isAccountTransactionsTemplate)
            : this(businessModelState, accountObject, AccountTransactionBuilder.CreateAccountTransactions(businessModelState, new DateRange(), accountObject), isAccountTransactionsTemplate)
        {
        }

        /// <summary>
        /// Also used by GroupedByCategory to wrap an already grouped set of transactions without
        /// building them again.
        /// </summary>
        private AccountTransactionsList(IBusinessModelState businessModelState, AccountObject accountObject, IEnumerable<IAccountTransaction> regularOperations, Boolean isAccountTransactionsTemplate)
            : base(businessModelState)
        {
            // The sort order is set before the transactions are added.
            SortBy(nameof(IAccountTransaction.TransactionDate), ListSortDirection.Ascending);
            _accountObject = accountObject;
            _isAccountTransactionsTemplate = isAccountTransactionsTemplate;
            AddBusinessModelRange(regularOperations);

            PropertyChangedLinker.PropertyChangedLinks propertyChangedLinks = GetPropertyChangedLinks();

            #region TransactionsCount
            // TransactionsCount has no cached field, so this link ties changes in
            // BusinessModels.Count to the TransactionsCount property.
            propertyChangedLinks.SubscribeLazy<AccountTransactionsList, int, int>(
                this,
                accountTransactionsList => accountTransactionsList.BusinessModels.Count,
                () => TransactionsCount);
            #endregion


            #region Account
            _account = new DeferredValue<Account>(
                () =>
                    BusinessModelState.BusinessModelCache.GetAccount(BusinessModelState, _accountObject)
            );
            #endregion


            #region TotalCredits
            // Adds only strictly positive amounts; zero amounts count toward neither credits nor
            // debits. For amounts +100, -30 and 0 the result is 100.
            _totalCredits = new DeferredValue<Money>(
                () =>
                {
                    Money totalCredits = new Money(Account.Currency, 0m);
                    foreach (IAccountTransaction operation in BusinessModels)
                    {
                        if (operation.AmountInAccountCurrency > 0)
                        {
                            totalCredits += operation.AmountInAccountCurrency;
                        }
                    }
                    return totalCredits;
                },
                null,
                () =>
                    GetPropertyChangedLinks().SubscribeLazy<AccountTransactionsList, Money, Money>(
                        this,
                        accountTransactionsList => EnumerableExtensions.Reduce(accountTransactionsList.BusinessModels).AmountInAccountCurrency,
                        () => { _totalCredits.Reset(); },
                        () => TotalCredits
                    )
            );
            #endregion


            #region TotalDebits
            // Adds only strictly negative amounts, so the result is zero or negative. For amounts
            // +100, -30 and -5 the result is -35, not 35.
            _totalDebits = new DeferredValue<Money>(
                () =>
                {
                    Money totalDebits = new Money(Account.Currency, 0m);
                    foreach (IAccountTransaction operation in BusinessModels)
                    {
                        if (operation.AmountInAccountCurrency < 0)
                        {
                            totalDebits += operation.AmountInAccountCurrency;
                        }
                    }
                    return totalDebits;
                },
                null,
                () =>
                    GetPropertyChangedLinks().SubscribeLazy<AccountTransactionsList, Money, Money>(
                        this,
                        accountTransactionsList => EnumerableExtensions.Reduce(accountTransactionsList.BusinessModels).AmountInAccountCurrency,
                        () => { _totalDebits.Reset(); },
                        () => TotalDebits
                    )
            );
            #endregion


            #region Balance
            // Sums every transaction amount on top of the starting value. With InitialBalance 500
            // and amounts +100 and -30, a normal list gives 570 while a template list gives 70.
            _balance = new DeferredValue<Money>(
                () =>
                {
                    Money balance = new Money(Account.Currency, _isAccountTransactionsTemplate ? 0 : Account.InitialBalance);
                    foreach (IAccountTransaction operation in BusinessModels)
                    {
                        balance += operation.AmountInAccountCurrency;
                    }
                    return balance;
                },
                null,
                () =>
                    GetPropertyChangedLinks().SubscribeLazy<AccountTransactionsList, Money, Money>(
                        this,
                        accountTransactionsList => EnumerableExtensions.Reduce(accountTransactionsList.BusinessModels).AmountInAccountCurrency,
                        () => { _balance.Reset(); },
                        () => Balance
                    )
            );
            #endregion


            #region GroupedByCategory
            // Splits the transactions by Category into new AccountTransactionsList instances that
            // share this list's state and account object.
            _groupedByCategory = new DeferredValue<Dictionary<string, AccountTransactionsList>>(
                () =>
                {
                    PropertyDependencyTree<string, IAccountTransaction> categoryOperationsDictionary =
                        new PropertyDependencyTree<string, IAccountTransaction>();
                    Dictionary<string, AccountTransactionsList> balanceByCategory =
                        new Dictionary<string, AccountTransactionsList>();

                    foreach (IAccountTransaction accountTransaction in BusinessModels)
                    {
                        // AddOrUpdate collects every transaction under its category key; the
                        // enumeration below yields one read-only collection per key.
                        categoryOperationsDictionary.AddOrUpdate(
                            key: accountTransaction.Category,
                            value: accountTransaction);
                    }

                    foreach (KeyValuePair<string, IReadOnlyCollection<IAccountTransaction>> kvp in categoryOperationsDictionary)
                    {
                        balanceByCategory.Add(
                            key: kvp.Key,
                            value: new AccountTransactionsList(
                                businessModelState: BusinessModelState,
                                accountObject: _accountObject,
                                regularOperations: kvp.Value,
                                isAccountTransactionsTemplate: true));
                    }

                    return balanceByCategory;
                },
                null,
                () =>
                    GetPropertyChangedLinks().SubscribeLazy<AccountTransactionsList, string, Dictionary<string, AccountTransactionsList>>(
                        this,
                        accountTransactionsList => EnumerableExtensions.Reduce(accountTransactionsList.BusinessModels).Category,
                        () => { _groupedByCategory.Reset(); },
                        () => GroupedByCategory
                    )
            );
            #endregion


            #region BalanceGroupedByCategory
            // Pairs each category key with its child list's Balance. Because the children are
            // templates, for categories Food with -30 and Salary with +100 the entries are -30 and
            // 100, whatever the account's initial balance.
            _balanceGroupedByCategory = new DeferredValue<CategoryBalanceCollection>(
                () =>
                {
                    return new CategoryBalanceCollection(from kvp in GroupedByCategory select new CategoryBalance(kvp.Key, kvp.Value.Balance));
                },
                null,
                () =>
                    GetPropertyChangedLinks().SubscribeLazy<AccountTransactionsList, Dictionary<string, AccountTransactionsList>, CategoryBalanceCollection>(
                        this,
                        accountTransactionsList => accountTransactionsList.GroupedByCategory,
                        () => { _balanceGroupedByCategory.Reset(); },
                        () => BalanceGroupedByCategory
                    )
            );
            #endregion
        }
        #endregion

        #region Properties

        public Account Account => _account.Value;

        public Money TotalCredits => _totalCredits.Value;

        public Money TotalDebits => _totalDebits.Value;

        public Money Balance => _balance.Value;

        public Int32 TransactionsCount => BusinessModels.Count;

        public Dictionary<string, AccountTransactionsList> GroupedByCategory => _groupedByCategory.Value;

        public CategoryBalanceCollection BalanceGroupedByCategory => _balanceGroupedByCategory.Value;
        #endregion

        /// <summary>
        /// Keeps only TransactionItem entries whose transaction object ID is in the given set; any
        /// other IAccountTransaction implementation is always excluded. With no IDs passed, nothing
        /// matches.
        /// </summary>
        public void AddWhereIdFilter(params TypeSafeObjectID<AccountTransactionObject>[] accountTransactionObjectIds)
        {
            AddFilter((accountTransaction) =>
            {
                if (accountTransaction is TransactionItem transactionItem)
                {
                    return accountTransactionObjectIds.Contains(transactionItem.AccountTransactionObject.TypeSafeAccountTransactionObjectID);
                }
                return false;
            });
        }

        /// <summary>
        /// Inclusive bound: a transaction dated exactly transactionDate is kept.
        /// </summary>
        public void AddWhereTransactionDateLessThenEqualToFilter(DateTime transactionDate)
        {
            AddFilter((i) => i.TransactionDate <= transactionDate);
        }

        /// <summary>
        /// Exclusive bound: a transaction dated exactly transactionDate is dropped, unlike the
        /// LessThenEqualTo variant.
        /// </summary>
        public void AddWhereTransactionDateLessThenFilter(DateTime transactionDate)
        {
            AddFilter((i) => i.TransactionDate < transactionDate);
        }

        /// <summary>
        /// Inclusive lower bound; pairing it with AddWhereTransactionDateLessThenFilter gives a
        /// half-open date range.
        /// </summary>
        public void AddWhereTransactionDateGreaterThenEqualToFilter(DateTime transactionDate)
        {
            AddFilter((i) => i.TransactionDate >= transactionDate);
        }

        /// <summary>
        /// Exclusive lower bound: transactions dated exactly transactionDate are dropped.
        /// </summary>
        public void AddWhereTransactionDateGreaterThenFilter(DateTime transactionDate)
        {
            AddFilter((i) => i.TransactionDate > transactionDate);
        }
    }
}
