using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Views;

/// <summary>
/// Supplies one user's accounts, loaded only on first use, with open and closed views filtered
/// from the same backing collection.
/// </summary>
public sealed class AccountManager : DataSourceBase
{
    private readonly DeferredValue<FilteredBindingList<AccountObject>> _activeAccountList;
    private readonly DeferredValue<FilteredBindingList<AccountObject>> _inactiveAccountList;
    private readonly DeferredValue<IObjectCollection<AccountObject>> _backingDataSource;

    public AccountManager(IDataSession parent, bool readOnly, UserObject userObject) : base(parent, readOnly)
    {
        // The backing source must exist before the two views, because their loaders read it.
        _backingDataSource = CreateBackingDataSourceLazyLoader(parent, userObject);

        _activeAccountList = new DeferredValue<FilteredBindingList<AccountObject>>(() => new FilteredBindingList<AccountObject>(a => a.Status == AccountStatusType.Open, GetAccounts().DatabaseModelObjectCollection));
        _inactiveAccountList = new DeferredValue<FilteredBindingList<AccountObject>>(() => new FilteredBindingList<AccountObject>(a => a.Status == AccountStatusType.Closed, GetAccounts().DatabaseModelObjectCollection));

        SubscribeReload(Views.MessageType.ReloadAccounts);
    }

    private DeferredValue<IObjectCollection<AccountObject>> CreateBackingDataSourceLazyLoader(IDataSession parent, UserObject userObject)
    {
        return new DeferredValue<IObjectCollection<AccountObject>>(delegate
        {
            // The user comparison uses the copy of the user in the unit of work that runs it.
            CriteriaOperator getCriteria(UnitOfWork u)
            {
                var xpQuery = new XPQuery<AccountObject>(u);
                return xpQuery.TransformExpression(a => a.UserObject == DataSourceBase.GetObjectInSession(u, userObject));
            }

            var dataSource = parent.GetCollection<AccountObject>(getCriteria);
            // A new account belongs to the user as seen from the session that creates it.
            dataSource.RegisterCollection(typeof(AccountObject), new ObjectFactory<AccountObject>((s, a) => new AccountObject(s) { UserObject = DataSourceBase.GetObjectInSession(s, userObject) }));
            WatchCollection(dataSource, new[] { Views.MessageType.ReloadAccounts });

            return dataSource;
        });
    }

    public IObjectCollection<AccountObject> GetAccounts()
    {
        return _backingDataSource.Value;
    }

    public IObjectCollection<AccountObject> GetAccountObjects() => GetAccounts();

    public IObjectCollection<AccountObject> GetAccountCollection() => GetAccounts();

    public ReadOnlyCustomBindingList<AccountObject> ActiveAccountObjects => _activeAccountList.Value.GetFilteredView();

    public ReadOnlyCustomBindingList<AccountObject> InactiveAccountObjects => _inactiveAccountList.Value.GetFilteredView();

    public IObjectSet<AccountObject> GetAccountSet()
    {
        return GetDataSession().CreateQuery<AccountObject>(GetAccounts());
    }

    public IObjectSet<AccountObject> BuildAccountQuery() => GetAccountSet();

    public IReadOnlyModelCollection<AccountObject, AccountObject> GetReadOnlyCollection(AccountObject accountObject)
    {
        return GetDataSession().GetChildCollection<AccountObject, AccountObject>(GetAccounts(), accountObject);
    }

    public IModelSource<AccountObject, AccountObject> CreateAccountRelation(AccountObject accountObject)
    {
        return GetDataSession().GetChildSource<AccountObject, AccountObject>(GetAccounts(), accountObject);
    }

    public static ModelChangeLogger<AccountObject> CreateAccountFilter(UserObject userObject, IObjectEvents<AccountObject> objectEvents)
    {
        return new ModelChangeLogger<AccountObject>(userObject, false, nameof(AccountObject), objectEvents);
    }

    /// <summary>
    /// The user's accounts of exactly this name, oldest first; the query runs when enumerated.
    /// </summary>
    public static IEnumerable<AccountObject> QueryUserAccounts(UnitOfWork unitOfWork, bool readOnly, TypeSafeObjectID<UserObject> userId, string accountName)
    {
        XPQuery<AccountObject> xpQuery = new XPQuery<AccountObject>(unitOfWork, readOnly);

        return xpQuery.Where(a => a.UserObject.Oid == userId.Oid && a.Name == accountName).OrderBy(a => a.CreatedAt);
    }

    public override void Refresh()
    {
        // A refresh never forces the first load.
        if (_backingDataSource.IsValueCreated())
        {
            GetAccounts().Refresh();
        }

        RaiseRefreshed(this, EventArgs.Empty);
    }
}
