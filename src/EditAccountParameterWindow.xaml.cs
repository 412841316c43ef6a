/*
 * Hosts the account parameter editor. The constructor builds the controller from the session and
 * the parameter collection, passes this window in, and binds the controller as DataContext.
 * Through IView, the controller reaches the window's Dispatcher, and Refresh closes the window.
 */
using PortfolioManager.DatabaseModel.Formula;
using System.Windows;
using System.Windows.Threading;

[ViewName("EditAccountParameter")]
public sealed partial class EditAccountParameterWindow : Views.DetailPageBase, FormulaScope, IParameterEditorHost, IReferenceDataListener, IView
{
   private readonly EditAccountParameterWindowController EditAccountParameterWindowController;

   public EditAccountParameterWindow(UserSession ApplicationController, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> RequestEditAccountParameter)
   {
      InitializeComponent();

      EditAccountParameterWindowController = new EditAccountParameterWindowController(this, ApplicationController, RequestEditAccountParameter);

      // Assigned after the controller exists, so bindings resolve against it.
      DataContext = GetViewModel();
   }

   public EditAccountParameterWindowController GetViewModel()
   {
      return EditAccountParameterWindowController;
   }

   Dispatcher IView.Dispatcher => Dispatcher;

   void IView.Refresh()
   {
      Close();
   }
}
