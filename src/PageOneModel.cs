/*
 * View model that lists the session's markets, tracks a selected market and exposes stock tickers.
 * Init registers with the property-change links a lazily built ticker collection tied to
 * SelectedMarketObject. StockTickerObjects reads through SelectOrFallback from that collection,
 * with the session-wide ticker list as the fallback argument.
 */
using System;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

public sealed class PageOneModel<TListener> : SimpleBindableObject where TListener : IReferenceDataListener
{
    private readonly IIncomeWindow<TListener> window;
    private readonly PortfolioManager.Util.PropertyChangedLinker.PropertyChangedLinks links;
    private MarketObject selectedMarketObject;
    private TickerCollection<StockTickerObject, StockTickerObject> stockTickers;

    public PageOneModel(IIncomeWindow<TListener> window)
    {
        this.window = window;
        // Change notifications from the links are raised through this object's
        // RaisePropertyChanged.
        this.links = new PortfolioManager.Util.PropertyChangedLinker.PropertyChangedLinks(this.RaisePropertyChanged);
        this.Init(window);
    }

    private void Init(IIncomeWindow<TListener> window)
    {
        // Arguments in order: the watched property, a guard requiring a selected market, a factory
        // that stores a new TickerCollection for that market in stockTickers, and the getter for
        // StockTickerObjects.
        this.links.SubscribeLazy<PageOneModel<TListener>, MarketObject, ReadOnlyCustomBindingList<StockTickerObject>>(
            this,
            model => model.SelectedMarketObject,
            () => this.SelectedMarketObject != null,
            () => this.stockTickers = new TickerCollection<StockTickerObject, StockTickerObject>(
                window.This.Session.GetSession(), false, this.SelectedMarketObject,
                new Func<DevExpress.Xpo.UnitOfWork, StockTickerObject>(TickerCache.CreateStockTicker)),
            () => this.StockTickerObjects);
    }

    public ReadOnlyCustomBindingList<MarketObject> MarketObjects
    {
        // Read from the session's market catalog on every get; nothing is cached here.
        get { return this.window.This.Session.GetMarketCatalog().GetAllMarkets().DatabaseModelObjectCollection; }
    }

    public MarketObject SelectedMarketObject
    {
        get { return this.selectedMarketObject; }
        set
        {
            // The wrapper argument is built before SetProperty runs, so it wraps the previous
            // selection, not value.
            this.SetProperty<MarketObject, MarketObjectWrapper<MarketObject>>(
                ref this.selectedMarketObject,
                value,
                new Func<string>(this.GetSelectedMarketObjectName),
                new MarketObjectWrapper<MarketObject>(this.SelectedMarketObject));
        }
    }

    public ReadOnlyCustomBindingList<StockTickerObject> StockTickerObjects
    {
        get
        {
            // The fallback list is fetched from the session on every get, even when stockTickers
            // is used, because C# evaluates arguments before the call.
            return ChainExtensions.SelectOrFallback<TickerCollection<StockTickerObject, StockTickerObject>,
                ReadOnlyCustomBindingList<StockTickerObject>>(
                this.stockTickers,
                tickers => tickers.GetTickers().DatabaseModelObjectCollection,
                this.window.This.Session.GetStockTickers().GetTickers().DatabaseModelObjectCollection);
        }
    }

    private string GetSelectedMarketObjectName()
    {
        return this.Get<MarketObject>(() => this.SelectedMarketObject);
    }
}
