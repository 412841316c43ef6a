/*
 * Abstract base for decimal-parameter dialogs: it loads its XAML and exposes the WPF dispatcher,
 * and its Refresh closes the window.
 */
using System.Windows;
using System.Windows.Threading;

namespace Views
{
	public abstract partial class DecimalParameterWindowBase : TradingDialogs, IParameterEditorHost, IReferenceDataListener, IView
	{
		protected DecimalParameterWindowBase()
		{
			this.InitializeComponent();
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
