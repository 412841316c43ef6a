using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

public sealed class IncomePayoutCollection : DataSourceBase {
    private readonly DeferredValue<IObjectCollection<PayoutObject>> dataSource_;
    public IncomePayoutCollection(IDataSession session, bool filterPredicateIsAware, IncomeBaseObject income) : base(session, filterPredicateIsAware) {
        dataSource_ = createDataSource(session, income);
    }

    private static DeferredValue<IObjectCollection<PayoutObject>> createDataSource(IDataSession session, IncomeBaseObject income) {
        // Deferred so the query runs only when Payouts() is first called.
        var dataSource = new DeferredValue<IObjectCollection<PayoutObject>>(() => {
                var displayHolder =
                    session.GetCollection<PayoutObject>(unitOfWork =>
                        new XPQuery<PayoutObject>(unitOfWork).TransformExpression(
                            payout => payout.IncomeBaseObject == GetObjectInSession(unitOfWork, income)));
                displayHolder
                    .RegisterCollection(typeof(PayoutObject), createPayoutFactory(income));
                // A payout whose source and target currency are equal is forced back to a rate of
                // 1 when it is first saved or saved again.
                displayHolder.AddChangedHandler(new EventHandler<ValueEventArgs<PayoutObject>>(setCurrencyConversionRate));
                displayHolder.AddDeletedHandler(new EventHandler<ValueEventArgs<PayoutObject>>(setCurrencyConversionRate));
                return displayHolder;
            }
        );
        return dataSource;
    }

    private static ObjectFactory<PayoutObject> createPayoutFactory(IncomeBaseObject income) {
        return new ObjectFactory<PayoutObject>((unitOfWork, keys) => {
            var payout = new PayoutObject(unitOfWork);
            var incomeInSession = GetObjectInSession(unitOfWork, income);
            payout.IncomeBaseObject = incomeInSession;
            // Each new payout gets its own rate object starting at the ticker's currency and a
            // rate of 1, until a target currency is set.
            payout.CurrencyConversionRateObject = new CurrencyConversionRateObject(unitOfWork);
            payout.CurrencyConversionRateObject.SourceCurrencyObject = incomeInSession.StockTickerObject.CurrencyObject;
            payout.CurrencyConversionRateObject.ConversionRate = 1;
            return payout;
        });
    }

    private static void setCurrencyConversionRate(object ignored, ValueEventArgs<PayoutObject> eventArgs) {
        if (eventArgs.GetValue().CurrencyConversionRateObject.SourceCurrencyObject ==
            eventArgs.GetValue().CurrencyConversionRateObject.TargetCurrencyObject) {
            eventArgs.GetValue().CurrencyConversionRateObject.ConversionRate = 1;
        }
    }

    public IObjectCollection<PayoutObject> Payouts() => dataSource_.Value;

    public IObjectSet<PayoutObject> QueryPayouts() => GetDataSession().CreateQuery<PayoutObject>(Payouts());

    public IModelSource<PayoutObject, PayoutObject> CreateSortableView(PayoutObject payoutObject) =>
        GetDataSession().GetChildSource<PayoutObject, PayoutObject>(Payouts(), payoutObject);

    public IReadOnlyModelCollection<PayoutObject, PayoutObject> CreateBindingView(PayoutObject payoutObject) =>
        GetDataSession().GetChildCollection<PayoutObject, PayoutObject>(Payouts(), payoutObject);

    public static ModelChangeLogger<PayoutObject> CreateUserPayoutSet(UserObject userObject, IObjectEvents<PayoutObject> events) {
        const bool priority = false;
        var key = ResourceStrings.Lookup(-467432526);
        return new ModelChangeLogger<PayoutObject>(userObject, priority, key, events);
    }

    public static void GeneratePayouts(
        UserDataHolder container, AccountObject account,
        IEnumerable<IncomeBaseObject> incomeObjects) {
        foreach (var income in incomeObjects) {
            var payoutCollection = new IncomePayoutCollection(container.GetSession(), false, income);

            CreateUserPayoutSet(container.UserObject, payoutCollection.Payouts());
            // Calls GetByKeys with no keys on this income's collection; the factory above links
            // the payout it returns to the income.
            var payout = payoutCollection.Payouts().GetByKeys<PayoutObject>(Array.Empty<object>());
            payout.AccountObject = account;
            payout.CurrencyConversionRateObject.TargetCurrencyObject = account.CurrencyObject;
            payout.Amount = income.NetIncomeAmount;
            // The session is refreshed after each income, before the next collection is built.
            container.GetSession().Refresh();
        }
    }

    public override void Refresh()
    {
        // Only reloads the payouts once they are loaded, so Refresh never forces the deferred
        // query.
        if (dataSource_.IsValueCreated()) Payouts().Refresh();
        RaiseRefreshed(this, EventArgs.Empty);
    }

    /// <summary>
    /// The payouts paid into the account whose income is paid within the date range, as the account
    /// history lists them (on the income's payment date).
    /// </summary>
    public static IEnumerable<PayoutObject> GetPayoutObjectsFromAccountByDate(bool inTransaction, AccountObject account, IDateRange dateRange)
    {
        return new XPQuery<PayoutObject>(account.Session, inTransaction)
            .Where(p => p.AccountObject == account)
            .AsEnumerable()
            .Where(p => dateRange.IsDateAllowed(p.IncomeBaseObject.IncomePaymentDate));
    }
}
