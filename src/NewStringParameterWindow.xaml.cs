/*
 * Hosts the new string parameter editor. The constructor builds a StringParameterDescriptor from
 * the session and the target parameter collection, passes this window in, and binds the descriptor
 * as DataContext. Through IView, Refresh closes the window.
 */
using PortfolioManager.DatabaseModel.Formula;
using System.Windows;
using System.Windows.Threading;

[ViewName("NewStringParameter")]
public sealed partial class NewStringParameterWindow : Views.TradingWindowBase, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView
{
   private readonly StringParameterDescriptor NewStringParameterWindowController;

   public NewStringParameterWindow(UserSession ApplicationController, IObjectCollection<ParameterBaseObject> AddNewStringParameterToRemoteServiceEvent)
   {
      InitializeComponent();

      // Created after InitializeComponent and before DataContext is assigned, because that
      // assignment reads it.
      NewStringParameterWindowController = new StringParameterDescriptor(this, ApplicationController, AddNewStringParameterToRemoteServiceEvent);

      DataContext = GetViewModel();
   }

   public StringParameterDescriptor GetViewModel()
   {
      return NewStringParameterWindowController;
   }

   Dispatcher IView.Dispatcher => Dispatcher;

   void IView.Refresh()
   {
      Close();
   }
}
