/*
 * A window that creates its currency-parameter view model with itself as host and binds that view
 * model as DataContext. Because IView.Refresh closes the window, a view model that asks its view
 * to refresh ends the dialog.
 */
using PortfolioManager.DatabaseModel.Formula;
using System.Windows;
using System.Windows.Threading;

[ViewName("EditCurrencyParameter")]
public sealed partial class EditCurrencyParameterWindow : Views.ParameterViewBase, FormulaScope, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly EditCurrencyParameterViewModel viewModel;

    public EditCurrencyParameterWindow(UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameterObjects)
    {
        this.InitializeComponent();

        this.viewModel = new EditCurrencyParameterViewModel(this, session, parameterObjects);

        // Bound only after InitializeComponent and after the view model exists, so bindings see a
        // non-null context.
        this.DataContext = this.GetViewModel();
    }

    public EditCurrencyParameterViewModel GetViewModel()
    {
        return this.viewModel;
    }

    Dispatcher IView.Dispatcher { get { return this.Dispatcher; } }
    void IView.Refresh()
    {
        this.Close();
    }
}
