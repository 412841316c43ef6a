/*
 * Keeps the list of trade entries for this page and the currently selected item; replacing either
 * goes through SetProperty.
 */
using System;

using PortfolioManager.Collection.BindingList;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.UI.Window.ImportTransaction
{
	public class Page10Model : SimpleBindableObject
	{
		private CustomBindingList<ITradeEntry> _Trades;
		/// <summary>
		/// Typed as Object, so any value can be assigned, not only an entry from Trades.
		/// </summary>
		private Object _SelectedItem;

		public Page10Model()
		{
			_Trades = new CustomBindingList<ITradeEntry>();
		}

		public CustomBindingList<ITradeEntry> Trades
		{
			get { return _Trades; }
			set { SetProperty(ref _Trades, value, () => Trades); }
		}

		public Object SelectedItem
		{
			get { return _SelectedItem; }
			set { SetProperty(ref _SelectedItem, value, () => SelectedItem); }
		}
	}
}
