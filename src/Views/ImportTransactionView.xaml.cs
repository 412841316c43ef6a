/*
 * Hosts the WPF detail editor for one imported open trade, with the trade and the ticker, account,
 * trade group and brokerage formula lists exposed as dependency properties for XAML bindings. The
 * constructor creates two state objects and a property-changed link set, passes the links and the
 * view to ImportTradeViewBinder, and only then loads the XAML. ImportTradeBase is a read-only view
 * of the same trade, kept in step through the property dependency tree.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.UI.Window.ImportTransaction.Common;
using PortfolioManager.Util;
using PortfolioManager.DatabaseModel;

namespace Views
{
	public sealed partial class ImportTransactionView : ObservableViewBase, IFinalImportTradeBaseDetailViewControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Every new trade value is passed to OnTradeChanged through the property metadata.
		/// </summary>
		public static readonly DependencyProperty ImportOpenTradeBaseProperty = DependencyProperty.Register(nameof(ImportOpenTradeBase), typeof(ImportOpenTradeBase), typeof(ImportTransactionView), new FrameworkPropertyMetadata(OnTradeChanged));
		/// <summary>
		/// AddOwner reuses the properties already registered on the lookup and selector controls,
		/// so these four share identity and default metadata with those controls instead of being
		/// registered again.
		/// </summary>
		public static readonly DependencyProperty TickerBaseObjectsProperty = TickerLookUpView.TickerBaseObjectsProperty.AddOwner(typeof(ImportTransactionView));
		public static readonly DependencyProperty AccountObjectsProperty = AccountLookUpView.AccountObjectsOwner.AddOwner(typeof(ImportTransactionView));
		public static readonly DependencyProperty TradeGroupObjectsProperty = TradeGroupSelector.TradeGroupObjectsProperty.AddOwner(typeof(ImportTransactionView));
		public static readonly DependencyProperty BrokerageFormulaObjectsProperty = BindingsBase.BrokerageFormulaObjectsProperty.AddOwner(typeof(ImportTransactionView));

		private readonly PropertyChangedLinker.PropertyChangedLinks PCL;

		public ImportTransactionView()
		{
			// Both state objects exist before the binder and InitializeComponent run, so bindings
			// to CurrencyState and UserInterfaceState find them set; the fields are never
			// reassigned, so those properties need no change notification.
			_currencyState = new TradeViewModel();
			_userInterfaceState = new TradeStateHolder();
			PCL = new PropertyChangedLinker.PropertyChangedLinks(RaisePropertyChanged);
			// The binder runs before InitializeComponent, so the links are in place before the
			// XAML starts reading properties.
			ImportTradeViewBinder.BindTradeBaseView(PCL, this);
			InitializeComponent();
		}

		public ImportOpenTradeBase ImportOpenTradeBase
		{
			get { return (ImportOpenTradeBase)GetValue(ImportOpenTradeBaseProperty); }
			set { SetValue(ImportOpenTradeBaseProperty, value); }
		}
		public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> dependencyTree)
		{
			base.InitializePropertyDependencyTree(dependencyTree);
			// Registers ImportTradeBase as depending on ImportOpenTradeBase, so a change to the
			// trade is also reported under ImportTradeBase.
			PropertyChangeDependsOn<ImportTradeBase, ImportOpenTradeBase>(dependencyTree, () => ImportTradeBase, () => ImportOpenTradeBase);
		}
		/// <summary>
		/// The same object as ImportOpenTradeBase, seen through its base type, with no storage of
		/// its own.
		/// </summary>
		public ImportTradeBase ImportTradeBase => ImportOpenTradeBase;
		public IEnumerable<TickerBaseObject> TickerBaseObjects
		{
			get { return (IEnumerable<TickerBaseObject>)GetValue(TickerBaseObjectsProperty); }
			set { SetValue(TickerBaseObjectsProperty, value); }
		}
		public IEnumerable<AccountObject> AccountObjects
		{
			get { return (IEnumerable<AccountObject>)GetValue(AccountObjectsProperty); }
			set { SetValue(AccountObjectsProperty, value); }
		}
		public ResultList<TradeGroupObject> TradeGroupObjects
		{
			get { return (ResultList<TradeGroupObject>)GetValue(TradeGroupObjectsProperty); }
			set { SetValue(TradeGroupObjectsProperty, value); }
		}
		public IEnumerable<BrokerageFormulaObject> BrokerageFormulaObjects
		{
			get { return (IEnumerable<BrokerageFormulaObject>)GetValue(BrokerageFormulaObjectsProperty); }
			set { SetValue(BrokerageFormulaObjectsProperty, value); }
		}
        public TradeViewModel CurrencyState => _currencyState;
        public TradeStateHolder UserInterfaceState => _userInterfaceState;
		private readonly TradeViewModel _currencyState;
		private readonly TradeStateHolder _userInterfaceState;
	}
}
