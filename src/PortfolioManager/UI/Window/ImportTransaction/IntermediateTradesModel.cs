/*
 * Holds imported trades as two bindable lists, one of opening trades and one of closing trades,
 * and also offers them together as one Trades view. Trades has no field of its own and is rebuilt
 * from both lists on each read.
 */
using PortfolioManager.Collection.BindingList;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.UI.Window.ImportTransaction
{
	public class IntermediateTradesModel : SimpleBindableObject
	{
		private CustomBindingList<OpenTradeBase> _OpenTrades;
		private CustomBindingList<CloseTradeBase> _CloseTrades;

		public IntermediateTradesModel()
		{
			_OpenTrades = new CustomBindingList<OpenTradeBase>();
			_CloseTrades = new CustomBindingList<CloseTradeBase>();
		}

		public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree)
		{
			base.InitializePropertyDependencyTree(propertyDependencyTree);

			// Trades has no setter, so registering it as dependent on both list properties is what
			// ties a replacement of either list to Trades.
			this.PropertyChangeDependsOn(propertyDependencyTree, () => Trades, () => OpenTrades);
			this.PropertyChangeDependsOn(propertyDependencyTree, () => Trades, () => CloseTrades);
		}

		public CustomBindingList<OpenTradeBase> OpenTrades
		{
			get { return _OpenTrades; }
			set { SetProperty(ref _OpenTrades, value, () => OpenTrades); }
		}

		public CustomBindingList<CloseTradeBase> CloseTrades
		{
			get { return _CloseTrades; }
			set { SetProperty(ref _CloseTrades, value, () => CloseTrades); }
		}
		
		public CompositeList<TradeBase> Trades
		{
			get
			{
				// A new composite is built on every read and attaches whichever lists the two
				// properties hold at that moment, open trades first and then close trades.
				var result = new CompositeList<TradeBase>();

				result.Attach(OpenTrades);
				result.Attach(CloseTrades);

				return result;
			}
		}
	}
}
