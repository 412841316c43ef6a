/*
 * Shows one imported open forex trade for editing and exposes the lookup lists its editors need:
 * tickers, accounts, trade groups and brokerage formulas. The lookup properties reuse dependency
 * properties owned by other controls through AddOwner, so one value can be passed down to those
 * child controls. The trade itself is also exposed as ImportTradeBase for the shared detail-view
 * interface. A dependency tree declares that a change to the trade also counts as a change to
 * ImportTradeBase. The constructor builds the per-view state objects and property-change links
 * before the XAML is loaded.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.UI.Window.ImportTransaction.Common;
using DevExpress.Xpf.Grid;
using PortfolioManager.Util.PropertyChangedLinker;

namespace Views
{
    public sealed partial class ImportOpenForexTradeView : ObservableViewBase, IFinalImportTradeBaseDetailViewControl
    {
        private readonly PropertyChangedLinks _propertyChangedLinks;
        private readonly TradeViewModel _currencyState;
        private readonly TradeStateHolder _userInterfaceState;

        public ImportOpenForexTradeView()
        {
            // Both state objects are assigned before the binder receives this, so they are
            // non-null by the time it runs.
            _currencyState = new TradeViewModel();
            _userInterfaceState = new TradeStateHolder();

            // Change notifications from the links are raised through this view's
            // RaisePropertyChanged.
            _propertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);
            ImportTradeViewBinder.BindTradeBaseView(_propertyChangedLinks, this);
            // Runs last, after the links and binder setup are in place.
            InitializeComponent();
        }

        /// <summary>
        /// Any new trade value triggers OnTradeChanged.
        /// </summary>
        public static readonly DependencyProperty ImportOpenForexTradeProperty =
            DependencyProperty.Register("ImportOpenForexTrade", typeof(ImportOpenForexTrade),
                typeof(ImportOpenForexTradeView),
                new FrameworkPropertyMetadata(OnTradeChanged));

        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> d)
        {
            // The base call comes first so that dependencies declared by the base class are kept.
            base.InitializePropertyDependencyTree(d);

            // ImportTradeBase is a plain getter with no change notification of its own, so this
            // entry makes a change to ImportOpenForexTrade be reported for ImportTradeBase as
            // well.
            this.PropertyChangeDependsOn<ImportTradeBase, ImportOpenForexTrade>(d, () => ImportTradeBase, () => ImportOpenForexTrade);

        }

        public ImportOpenForexTrade ImportOpenForexTrade
        {
            get => (ImportOpenForexTrade)GetValue(ImportOpenForexTradeProperty);
            set => SetValue(ImportOpenForexTradeProperty, value);
        }

        /// <summary>
        /// Returns the same object as ImportOpenForexTrade, typed as the base trade.
        /// </summary>
        public ImportTradeBase ImportTradeBase => ImportOpenForexTrade;

        /// <summary>
        /// AddOwner reuses the ticker lookup's property identity and metadata rather than
        /// registering a new property.
        /// </summary>
        public static readonly DependencyProperty TickerBaseObjectsProperty =
            TickerLookUpView.TickerBaseObjectsProperty.AddOwner(typeof(ImportOpenForexTradeView));

        public IEnumerable<TickerBaseObject> TickerBaseObjects
        {
            get => (IEnumerable<TickerBaseObject>)GetValue(TickerBaseObjectsProperty);
            set => SetValue(TickerBaseObjectsProperty, value);
        }

        /// <summary>
        /// Shared with the popup control, so an account list set here can reach the popup.
        /// </summary>
        public static readonly DependencyProperty AccountObjectsProperty =
            ImportOpenForexTradePopupControl.AccountObjectsProperty.AddOwner(typeof(ImportOpenForexTradeView));

        public IEnumerable<AccountObject> AccountObjects
        {
            get => (IEnumerable<AccountObject>)GetValue(AccountObjectsProperty);
            set => SetValue(AccountObjectsProperty, value);
        }

        public static readonly DependencyProperty TradeGroupObjectsProperty =
            TradeGroupSelector.TradeGroupObjectsProperty.AddOwner(typeof(ImportOpenForexTradeView));

        public ResultList<TradeGroupObject> TradeGroupObjects
        {
            get => (ResultList<TradeGroupObject>)GetValue(TradeGroupObjectsProperty);
            set => SetValue(TradeGroupObjectsProperty, value);
        }

        public static readonly DependencyProperty BrokerageFormulaObjectsProperty =
            BindingsBase.BrokerageFormulaObjectsProperty.AddOwner(typeof(ImportOpenForexTradeView));

        public IEnumerable<BrokerageFormulaObject> BrokerageFormulaObjects
        {
            get => (IEnumerable<BrokerageFormulaObject>)GetValue(BrokerageFormulaObjectsProperty);
            set => SetValue(BrokerageFormulaObjectsProperty, value);
        }

        /// <summary>
        /// Created once in the constructor and readonly, so every call returns the same instance.
        /// </summary>
        public TradeViewModel CurrencyState => _currencyState;

        public TradeStateHolder UserInterfaceState => _userInterfaceState;
    }
}
