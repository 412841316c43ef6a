/*
 * Abstract base for trust-distribution dialogs that reports its sort position from the wizard
 * control, and whose Refresh closes the window.
 */
using System.Windows;
using System.Windows.Threading;

namespace Views
{
	public abstract partial class TrustDistributionWindowBase : TradingDialogs, ISortOrderProvider, IReferenceDataListener, IView
	{
		public TrustDistributionWindowBase()
		{
			this.InitializeComponent();
		}

		public int GetSortIndex()
		{
			// The sort index follows whichever wizard step is currently selected.
			return this.wizard.SelectedIndex;
		}

		Dispatcher IView.Dispatcher
		{
			get
			{
				return base.Dispatcher;
			}
		}

		void IView.Refresh()
		{
			base.Close();
		}
	}
}
