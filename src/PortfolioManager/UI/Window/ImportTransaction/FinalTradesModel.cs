/*
 * Combines three trade lists, database open trades plus imported open and close trades, into three
 * composite views: open trades, imported trades and all trades. Each view is built lazily from the
 * list instances held at the time it is built. The constructor wires each source property to the
 * views that include it, so replacing a source list through its setter resets those views and they
 * are rebuilt on the next read.
 */
using PortfolioManager.Collection.BindingList;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.Util.Binding;
using Views;

namespace PortfolioManager.UI.Window.ImportTransaction {
  public class FinalTradesModel : SimpleBindableObject {
    /// <summary>
    /// Each list starts empty, so a view built before any setter runs attaches empty lists rather
    /// than null.
    /// </summary>
    CustomBindingList<OpenTradeWrapper> dbOpenTrades = new CustomBindingList<OpenTradeWrapper>();
    CustomBindingList<ImportOpenTradeBase> importOpenTrades = new CustomBindingList<ImportOpenTradeBase>();
    CustomBindingList<ImportCloseTradeBase> importCloseTrades = new CustomBindingList<ImportCloseTradeBase>();


    /// <summary>
    /// Each view is produced by the matching Load method passed to its DeferredValue in the
    /// constructor, and Reset discards it so the next read of Value rebuilds it.
    /// </summary>
    readonly DeferredValue<CompositeList<IOpenTrade>> openTradesProperty;
    readonly DeferredValue<CompositeList<ITradeEntry>> importTradesProperty;
    readonly DeferredValue<CompositeList<ITradeEntry>> allTradesProperty;
    public FinalTradesModel() {
      this.openTradesProperty = new DeferredValue<CompositeList<IOpenTrade>>(this.LoadOpenTrades);
      this.importTradesProperty = new DeferredValue<CompositeList<ITradeEntry>>(this.LoadImportTrades);
      this.allTradesProperty = new DeferredValue<CompositeList<ITradeEntry>>(this.LoadAllTrades);
      this.SubscribeProperties();
    }

    /// <summary>
    /// Each source property is linked to every view that attaches it: DbOpenTrades to OpenTrades
    /// and AllTrades, ImportOpenTrades to all three, and ImportCloseTrades to ImportTrades and
    /// AllTrades. These links must match the Load methods; without a link, a replaced list would
    /// leave a view still holding the old instance.
    /// </summary>
    void SubscribeProperties() {
      this.GetPropertyChangedLinks().SubscribeLazy(this, x => x.DbOpenTrades, () => this.openTradesProperty.Reset(), () => this.OpenTrades);
      this.GetPropertyChangedLinks().SubscribeLazy(this, x => x.ImportOpenTrades, () => this.openTradesProperty.Reset(), () => this.OpenTrades);
      this.GetPropertyChangedLinks().SubscribeLazy(this, x => x.ImportOpenTrades, () => this.importTradesProperty.Reset(), () => this.ImportTrades);
      this.GetPropertyChangedLinks().SubscribeLazy(this, x => x.ImportCloseTrades, () => this.importTradesProperty.Reset(), () => this.ImportTrades);

      this.GetPropertyChangedLinks().SubscribeLazy(this, x => x.DbOpenTrades, () => this.allTradesProperty.Reset(), () => this.AllTrades);
      this.GetPropertyChangedLinks().SubscribeLazy(this, x => x.ImportOpenTrades, () => this.allTradesProperty.Reset(), () => this.AllTrades);
      this.GetPropertyChangedLinks().SubscribeLazy(this, x => x.ImportCloseTrades, () => this.allTradesProperty.Reset(), () => this.AllTrades);
    }

    public CustomBindingList<OpenTradeWrapper> DbOpenTrades {
      get { return this.dbOpenTrades; }
      set {
        this.SetProperty(ref this.dbOpenTrades, value, () => this.Get(() => this.DbOpenTrades), new ContentHolder<CustomBindingList<OpenTradeWrapper>>(this.DbOpenTrades));
      }
    }
    public CustomBindingList<ImportOpenTradeBase> ImportOpenTrades {
      get { return this.importOpenTrades; }
      set {
        this.SetProperty(ref this.importOpenTrades, value, () => this.Get(() => this.ImportOpenTrades), new GetterBinding<CustomBindingList<ImportOpenTradeBase>>(this.ImportOpenTrades));
      }
    }
    public CustomBindingList<ImportCloseTradeBase> ImportCloseTrades {
      get { return this.importCloseTrades; }
      set {
        this.SetProperty(ref this.importCloseTrades, value, () => this.Get(() => this.ImportCloseTrades), new ValueCell<CustomBindingList<ImportCloseTradeBase>>(this.ImportCloseTrades));
      }
    }

    public CompositeList<IOpenTrade> OpenTrades { get { return this.openTradesProperty.Value; } }
    public CompositeList<ITradeEntry> ImportTrades { get { return this.importTradesProperty.Value; } }
    public CompositeList<ITradeEntry> AllTrades { get { return this.allTradesProperty.Value; } }

    /// <summary>
    /// Attaches the list objects current at load time, so this view follows those instances until a
    /// setter replaces one and the view is reset.
    /// </summary>
    CompositeList<IOpenTrade> LoadOpenTrades() {
      var trades = new CompositeList<IOpenTrade>();
      trades.Attach(this.DbOpenTrades);
      trades.Attach(this.ImportOpenTrades);
      return trades;
    }

    CompositeList<ITradeEntry> LoadImportTrades() {
      var trades = new CompositeList<ITradeEntry>();
      trades.Attach(this.ImportOpenTrades);
      trades.Attach(this.ImportCloseTrades);
      return trades;
    }

    /// <summary>
    /// Attaches the lists that the other two views cover between them, database open trades first;
    /// adding a source here also needs a matching link in SubscribeProperties.
    /// </summary>
    CompositeList<ITradeEntry> LoadAllTrades() {
      var trades = new CompositeList<ITradeEntry>();
      trades.Attach(this.DbOpenTrades);
      trades.Attach(this.ImportOpenTrades);
      trades.Attach(this.ImportCloseTrades);
      return trades;
    }
  }
}
