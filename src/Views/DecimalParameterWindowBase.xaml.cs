using System.Windows;
using System.Windows.Threading;

namespace Views
{
	public abstract partial class DecimalParameterWindowBase : TradingDialogs, IParameterEditorHost, IReferenceDataListener, IViewHost2
	{
		protected DecimalParameterWindowBase()
		{
			this.InitializeComponent();
		}

		Dispatcher IViewHost2.Dispatcher
		{
			get
			{
				return base.Dispatcher;
			}
		}

		/// <summary>
		/// Refresh for this host closes the window, so a host asked to refresh is dismissed rather
		/// than redrawn.
		/// </summary>
		void IViewHost2.Refresh()
		{
			base.Close();
		}
	}
}
