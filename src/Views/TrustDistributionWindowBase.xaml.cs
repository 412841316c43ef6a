using System.Windows;
using System.Windows.Threading;

namespace Views
{
	public abstract partial class TrustDistributionWindowBase : TradingDialogs, ISortOrderProvider, IReferenceDataListener, IViewHost2
	{
		public TrustDistributionWindowBase()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The sort position is the wizard's selected step index, so it follows the current page.
		/// </summary>
		public int GetSortIndex()
		{
			return this.wizard.SelectedIndex;
		}

		Dispatcher IViewHost2.Dispatcher
		{
			get
			{
				return base.Dispatcher;
			}
		}

		/// <summary>
		/// Refresh closes the wizard window instead of redrawing it.
		/// </summary>
		void IViewHost2.Refresh()
		{
			base.Close();
		}
	}
}
