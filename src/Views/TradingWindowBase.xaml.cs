/*
 * Abstract trading window that exposes its WPF dispatcher and its closing through IDispatcherHost.
 */
using System.Windows.Threading;

namespace Views {
   public abstract partial class TradingWindowBase :
      TradingDialogs, IPageHost, IBindableView, IDispatcherHost
   {
      protected TradingWindowBase() {
         this.InitializeComponent();
      }

      /// <summary>
      /// This member is reachable only through the interface and forwards to the window's own
      /// Dispatcher.
      /// </summary>
      Dispatcher IDispatcherHost.Dispatcher {
         get {
            return this.Dispatcher;
         }
      }

      void IDispatcherHost.CloseWindow() {
         this.Close();
      }
   }
}
