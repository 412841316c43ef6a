/*
 * Dialog built around an editor control: SetNames swaps the parameter names its colorizing
 * transformer knows, AddName overwrites and GetName reads the editor text, and highlights are
 * applied once the window has loaded.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;


namespace Views
{
   public abstract partial class IncludeWindowBase : TradingDialogs, INameList, IReferenceDataListener, IView
   {
      protected IncludeWindowBase()
      : base()
      {
         this.InitializeComponent();
      }

      void WindowLoaded(object sender, RoutedEventArgs e)
      {
         ColorizingFormatter.ApplyHighlights(this.editor);
      }

      public void SetNames(IEnumerable<string> parameters)
      {
         this.editor.ParametersDocumentColorizingTransformer.GetParameterNames().ReplaceAll(parameters);
      }

      public void AddName(String text)
      {
         this.editor.Text = text;
      }

      public string GetName()
      {
         return this.editor.Text;
      }

      Dispatcher IView.Dispatcher
      {
         get { return this.Dispatcher; }
      }

      void IView.Refresh()
      {
         // Refresh through the IView interface closes the dialog rather than redrawing it.
         this.Close();
      }
   }
}
