/*
 * Abstract base for trade group dialogs. It loads its XAML in the constructor and implements
 * IDispatcherHost by returning its own Dispatcher and closing itself on request.
 */
using System.Windows;

namespace Views
{
    public abstract partial class TradeGroupWindowBase : TradingDialogs, IComponentHost, IBindableView, IDispatcherHost
    {
        protected TradeGroupWindowBase()
        {
            this.InitializeComponent();
        }

        System.Windows.Threading.Dispatcher IDispatcherHost.Dispatcher
        {
            get
            {
                return this.Dispatcher;
            }
        }

        void IDispatcherHost.CloseWindow()
        {
            this.Close();
        }
    }
}
