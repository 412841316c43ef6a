using System.Windows.Threading;

#nullable enable

namespace Views {

	public abstract partial class TradingDialogWindowBase : TradingDialogs, IDatabaseObject, IReferenceDataListener, IViewHost2 {

		protected TradingDialogWindowBase() {
			InitializeComponent();
		}

		Dispatcher IViewHost2.Dispatcher => Dispatcher;

		public IMessageDialogService GetMessageService() {
			return GetDialogService();
		}

		/// <summary>
		/// A refresh request closes this dialog rather than reloading it.
		/// </summary>
		void IViewHost2.Refresh() {
			Close();
		}
	}
}
