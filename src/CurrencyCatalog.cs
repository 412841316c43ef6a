using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System;
using System.ComponentModel;
using DevExpress.Xpo;

public sealed class CurrencyCatalog : DataSourceBase
{
    private readonly DeferredValue<IObjectCollection<PortfolioManager.DatabaseModel.CurrencyObject>> currencies;
    public CurrencyCatalog(IDataSession session, bool multi) : base(session, multi)
    {
        // The currency collection is built only on first access to the list, so a catalog that is
        // never queried never loads currencies.
        currencies = new DeferredValue<IObjectCollection<PortfolioManager.DatabaseModel.CurrencyObject>>(() =>
  {
    var collection = session.GetCollection<PortfolioManager.DatabaseModel.CurrencyObject>();
    collection.RegisterCollection(typeof(PortfolioManager.DatabaseModel.CurrencyObject), new ObjectFactory<PortfolioManager.DatabaseModel.CurrencyObject>((uow, args) => new PortfolioManager.DatabaseModel.CurrencyObject(uow)));
    // Sorting happens once at load, so the list is ascending before any view or lookup is built on
    // it.
    collection.Sort(ResourceStrings.Lookup(-467430428), ListSortDirection.Ascending);
    // Both a first save and a later save (the changed and deleted lists) upper-case the code, keeping
    // stored codes in one case for the case-insensitive code search.
    collection.AddChangedHandler(OnCurrencyChanged);
    collection.AddDeletedHandler(OnCurrencyChanged);
    WatchCollection(collection, Views.MessageType.ReloadCurrencies);
    return collection;
  });
        SubscribeReload(Views.MessageType.ReloadCurrencies);
    }

    private void OnCurrencyChanged(object a, ValueEventArgs<PortfolioManager.DatabaseModel.CurrencyObject> b)
    {
        var x = b.GetValue();
        var x_cod = ChainExtensions.SelectOrDefault(x, c => c.Code);
        // A null entry or null code passes through as null instead of throwing.
        x.Code = ChainExtensions.SelectOrDefault(x_cod, c => c.ToUpperInvariant());
    }

    public IObjectSet<PortfolioManager.DatabaseModel.CurrencyObject> CreateView()
    {
        var X = GetDataSession();
        return X.CreateQuery<PortfolioManager.DatabaseModel.CurrencyObject>(GetCurrencyList());
    }
    public IReadOnlyModelCollection<PortfolioManager.DatabaseModel.CurrencyObject, PortfolioManager.DatabaseModel.CurrencyObject> CreateCurrencyLookup(PortfolioManager.DatabaseModel.CurrencyObject X)
    {
        var S = GetDataSession();
        return S.GetChildCollection<PortfolioManager.DatabaseModel.CurrencyObject, PortfolioManager.DatabaseModel.CurrencyObject>(GetCurrencyList(), X);
    }
    public IModelSource<PortfolioManager.DatabaseModel.CurrencyObject, PortfolioManager.DatabaseModel.CurrencyObject> CreateCurrencyIndex(PortfolioManager.DatabaseModel.CurrencyObject X)
    {
        var S = GetDataSession();
        return S.GetChildSource<PortfolioManager.DatabaseModel.CurrencyObject, PortfolioManager.DatabaseModel.CurrencyObject>(GetCurrencyList(), X);
    }

    public IObjectCollection<PortfolioManager.DatabaseModel.CurrencyObject> GetCurrencyList()
    {
        var This = this;
        return This.currencies.Value;
    }
    public static IQueryable<PortfolioManager.DatabaseModel.CurrencyObject> QueryByName(DevExpress.Xpo.UnitOfWork ss, bool multi, string code)
    {
        // The name is cut to 64 characters before comparison, so a longer input still matches a
        // stored name sharing its first 64 characters.
        return new XPQuery<PortfolioManager.DatabaseModel.CurrencyObject>(ss, multi).
      Where(x => x.Name.ToUpper() == StringExtensions.Truncate(code, 64).ToUpperInvariant()).
      OrderBy(yy => yy.CreatedAt);
    }
    public static IQueryable<PortfolioManager.DatabaseModel.CurrencyObject> QueryByCode(DevExpress.Xpo.UnitOfWork ss, bool multi, string code)
    {
        // Codes are cut to 12 characters before the case-insensitive comparison.
        return new XPQuery<PortfolioManager.DatabaseModel.CurrencyObject>(ss, multi).
        Where(x => x.Code.ToUpper() == StringExtensions.Truncate(code, 12).ToUpperInvariant()).
        OrderBy(yy => yy.CreatedAt);
    }
    public static bool TryFindByName(DevExpress.Xpo.UnitOfWork ss, bool multi, string code, out PortfolioManager.DatabaseModel.CurrencyObject x)
    {
        var query = QueryByName(ss, multi, code);
        // With duplicate matches, ordering by creation time makes the earliest-created currency
        // win.
        x = query.FirstOrDefault();
        return x != null;
    }
    public static bool TryFindByCode(DevExpress.Xpo.UnitOfWork ss, bool multi, string code, out PortfolioManager.DatabaseModel.CurrencyObject x)
    {
        var query = QueryByCode(ss, multi, code);
        x = query.FirstOrDefault();
        return x != null;
    }
    public override void Refresh()
    {
        // Reloading only touches a list already loaded, so a refresh never forces the first load.
        if (currencies.IsValueCreated())
            GetCurrencyList().Refresh();
        RaiseRefreshed(this, EventArgs.Empty);
    }
}
