/*
 * Code-behind for the trade import window, which only loads its layout.
 */
namespace Views {
   public sealed partial class TradeImportWindow : ObservableViewBase {
      public TradeImportWindow() {
         InitializeComponent();
      }
   }
}
