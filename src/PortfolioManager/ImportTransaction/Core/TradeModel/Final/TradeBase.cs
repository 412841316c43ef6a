/*
 * Abstract base that gives every trade its own numbered TradeKey and a bindable list of
 * close-trade quantities, which starts empty.
 */
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Util.Binding;
using System.Threading;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final {
	public abstract class TradeBase : SimpleBindableObject {
		/// <summary>
		/// Shared by all subclasses. Interlocked.Increment gives concurrent constructors distinct
		/// numbers: the first trade gets 1, the next 2.
		/// </summary>
		private static int _tradeKeyCounter;

		private bool _isExpanded;
		private readonly TradeKey _tradeKey;
		private readonly CustomBindingList<CloseTradeQuantity> _closeTradeQuantities;

		protected TradeBase() {
			int tempTradeKeyNumber = Interlocked.Increment(ref _tradeKeyCounter);
			_tradeKey = new TradeKey(tempTradeKeyNumber);

			_closeTradeQuantities = new CustomBindingList<CloseTradeQuantity>();
		}

		public bool IsExpanded { get { return _isExpanded; } set { SetProperty(ref _isExpanded, value, () => IsExpanded); } }
		
		public TradeKey TradeKey { get { return _tradeKey; } }

		public CustomBindingList<CloseTradeQuantity> CloseTradeQuantities { get { return _closeTradeQuantities; } }
	}
}
