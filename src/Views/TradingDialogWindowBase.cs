using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;

#nullable enable

namespace Views {

	public abstract partial class TradingDialogWindowBase : TradingDialogs, IDatabaseObject, IReferenceDataListener, IView {

		protected TradingDialogWindowBase() {
			InitializeComponent();
		}

		/// <summary>
		/// The trade group list of a union dialog starts with the union's own groups selected.
		/// </summary>
		private void OnTradeGroupsLoaded(object sender, RoutedEventArgs e) {
			var list = (ListBox)sender;
			if (list.Tag is TradeGroupUnionObject union) {
				foreach (var tradeGroup in union.TradeGroupObjects) {
					if (list.Items.Contains(tradeGroup)) {
						list.SelectedItems.Add(tradeGroup);
					}
				}
			}
		}

		/// <summary>
		/// Selecting or clearing a trade group adds it to or removes it from the union.
		/// </summary>
		private void OnTradeGroupsSelectionChanged(object sender, SelectionChangedEventArgs e) {
			if (((ListBox)sender).Tag is TradeGroupUnionObject union) {
				foreach (TradeGroupObject tradeGroup in e.AddedItems) {
					union.TradeGroupObjects.Add(tradeGroup);
				}
				foreach (TradeGroupObject tradeGroup in e.RemovedItems) {
					union.TradeGroupObjects.Remove(tradeGroup);
				}
			}
		}

		Dispatcher IView.Dispatcher => Dispatcher;

		public IMessageDialogService GetMessageService() {
			return GetDialogService();
		}

		/// <summary>
		/// A refresh request closes this dialog rather than reloading it.
		/// </summary>
		void IView.Refresh() {
			Close();
		}
	}
}
