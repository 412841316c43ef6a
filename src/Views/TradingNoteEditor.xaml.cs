/*
 * Editor view that takes the import trading note it edits through a bindable dependency property.
 * Its layout is loaded in the constructor.
 */
using System.Windows;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

namespace Views {
   public sealed partial class TradingNoteEditor : ObservableViewBase {
      #region ImportTradingNote

      /// <summary>
      /// No metadata is supplied, so the property stays null until a binding or setter provides a
      /// note.
      /// </summary>
      public static readonly DependencyProperty ImportTradingNoteProperty =
         DependencyProperty.Register("ImportTradingNote", typeof (ImportTradingNote), typeof (TradingNoteEditor));

      public ImportTradingNote ImportTradingNote {
         get {
            return (ImportTradingNote) GetValue(ImportTradingNoteProperty);
         }
         set {
            SetValue(ImportTradingNoteProperty, value);
         }
      }
      #endregion

      public TradingNoteEditor() {
         InitializeComponent();
      }

   }

}
