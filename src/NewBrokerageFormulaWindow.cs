/*
 * Dialog window for creating a brokerage formula; it builds its view model from the session and
 * formula collection, passing itself, and binds it as DataContext.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;
using Views;

[ViewName("NewBrokerageFormula")]
public sealed class NewBrokerageFormulaWindow : DialogWindow, EditorContext, IExpenseFormulaObserver, IReferenceDataListener, IView {
    private readonly BrokerageFormulaView viewModel;

    public NewBrokerageFormulaWindow(UserSession a, IObjectCollection<BrokerageFormulaObject> b) {
        this.viewModel = new BrokerageFormulaView(this, a, b);
        this.DataContext = this.GetViewModel();
    }

    public BrokerageFormulaView GetViewModel() {
        return this.viewModel;
    }

    Dispatcher IView.Dispatcher {
        get {
            return this.Dispatcher;
        }
    }

    /// <summary>
    /// A refresh request through the view interface closes the window instead of reloading it.
    /// </summary>
    void IView.Refresh() { this.Close(); }
}
