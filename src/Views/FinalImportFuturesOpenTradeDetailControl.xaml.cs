/*
 * Hosts the detail view of one imported open futures trade. The trade and the ticker, account,
 * trade-group and brokerage-formula lists the view needs are all dependency properties. The
 * constructor creates per-control state objects and a set of property-change links, and hands the
 * links to ImportTradeViewBinder before the XAML loads. ImportTradeBase returns the same trade
 * through its base type and is registered in the dependency tree as depending on
 * ImportOpenFuturesTrade.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using PortfolioManager.DatabaseModel;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.UI.Window.ImportTransaction.Common;
using PortfolioManager.Util.Mvvm.MVVM_ExtensionMethods;
using PortfolioManager.Util.PropertyChangedLinker;

namespace Views
{
    /// <summary>
    /// Interaction logic for FinalImportFuturesOpenTradeDetailControl.xaml
    /// </summary>
    public sealed partial class ImportOpenFuturesTradeControl : ObservableViewBase, IFinalImportTradeBaseDetailViewControl, INotifyPropertyChanged
    {
        private readonly PropertyChangedLinks _changedLinks;
        private readonly TradeViewModel _currencyState;
        private readonly TradeStateHolder _userInterfaceState;

        public ImportOpenFuturesTradeControl()
        {
            _currencyState = new TradeViewModel();
            _userInterfaceState = new TradeStateHolder();

            // The links report through RaisePropertyChanged and are created before the binder call
            // so that call receives a ready link set.
            _changedLinks = new PropertyChangedLinks(RaisePropertyChanged);
            ImportTradeViewBinder.BindTradeBaseView(_changedLinks, this);

            // Runs after the state objects exist, so XAML bindings to CurrencyState and
            // UserInterfaceState find non-null objects.
            InitializeComponent();
        }

        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> tree)
        {
            base.InitializePropertyDependencyTree(tree);
            // ImportTradeBase has no storage of its own and only returns ImportOpenFuturesTrade,
            // so it is registered in the tree as dependent on that property.
            this.PropertyChangeDependsOn<ImportTradeBase, ImportOpenFuturesTrade>(tree, () => ImportTradeBase, () => ImportOpenFuturesTrade);
        }


        /// <summary>
        /// OnTradeChanged runs whenever the trade value changes; the property is registered under
        /// the name ImportOpenFuturesTrade, which the wrapper below matches.
        /// </summary>
        public static readonly DependencyProperty ImportOpenFuturesTradesProperty = DependencyProperty.Register(
            "ImportOpenFuturesTrade", typeof(ImportOpenFuturesTrade), typeof(ImportOpenFuturesTradeControl),
            new FrameworkPropertyMetadata(OnTradeChanged));

        public ImportOpenFuturesTrade ImportOpenFuturesTrade
        {
            get { return (ImportOpenFuturesTrade)GetValue(ImportOpenFuturesTradesProperty); }
            set { SetValue(ImportOpenFuturesTradesProperty, value); }
        }

        /// <summary>
        /// AddOwner reuses the lookup view's existing property instead of registering a new one, so
        /// both controls share one property identity and its metadata; the account, trade-group and
        /// brokerage-formula properties below do the same.
        /// </summary>
        public static readonly DependencyProperty TickerBaseObjectsProperty =
            TickerLookUpView.TickerBaseObjectsProperty.AddOwner(typeof(ImportOpenFuturesTradeControl));

        public IEnumerable<TickerBaseObject> TickerBaseObjects
        {
            get { return (IEnumerable<TickerBaseObject>)GetValue(TickerBaseObjectsProperty); }
            set { SetValue(TickerBaseObjectsProperty, value); }
        }

        public static readonly DependencyProperty AccountObjectsSourceProperty =
            AccountLookUpView.AccountObjectsOwner.AddOwner(typeof(ImportOpenFuturesTradeControl));

        public IEnumerable<AccountObject> AccountObjects
        {
            get { return (IEnumerable<AccountObject>)GetValue(AccountObjectsSourceProperty); }
            set { SetValue(AccountObjectsSourceProperty, value); }
        }

        public static readonly DependencyProperty TradeGroupObjectsProperty = TradeGroupSelector.TradeGroupObjectsProperty.AddOwner(
            typeof(ImportOpenFuturesTradeControl));

        public ResultList<TradeGroupObject> TradeGroupObjects
        {
            get { return (ResultList<TradeGroupObject>)GetValue(TradeGroupObjectsProperty); }
            set { SetValue(TradeGroupObjectsProperty, value); }
        }

        public static readonly DependencyProperty BrokerageFormulaObjectsSourceProperty =
            BindingsBase.BrokerageFormulaObjectsProperty.AddOwner(typeof(ImportOpenFuturesTradeControl));

        public IEnumerable<BrokerageFormulaObject> BrokerageFormulaObjects
        {
            get { return (IEnumerable<BrokerageFormulaObject>)GetValue(BrokerageFormulaObjectsSourceProperty); }
            set { SetValue(BrokerageFormulaObjectsSourceProperty, value); }
        }

        /// <summary>
        /// Created once in the constructor and never replaced, so bindings to it stay valid for the
        /// control's lifetime.
        /// </summary>
        public TradeViewModel CurrencyState
        {
            get { return _currencyState; }
        }

        public TradeStateHolder UserInterfaceState
        {
            get { return _userInterfaceState; }
        }


        public ImportTradeBase ImportTradeBase
        {
            get { return ImportOpenFuturesTrade; }
        }
    }
}
