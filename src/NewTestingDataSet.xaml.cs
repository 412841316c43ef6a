/*
 * Code-behind for the testing-data-set editor window: after InitializeComponent it builds a
 * TestingDataSetViewModel from the session, the target collection and the object being edited,
 * passing itself as owner, and sets it as the data context.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Event;
using PortfolioManager.DatabaseModel.Objects.CorporateActions;
using PortfolioManager.DatabaseModel.Objects.CorporateActions.Dividends;
using PortfolioManager.DatabaseModel.Objects.CorporateActions.Economic;
using PortfolioManager.Events;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using PortfolioManager.ViewModels.Market;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.DatabaseModel.Objects.CorporateActions.TrustDistributions;
using PortfolioManager.Formula.Parameter;

[ViewName("NewTestingDataSet")]
public sealed class TestingDataSetWindow : Views.TestingDataSetWindowBase, ITestingDataSetOwner, IEditorBase, IReferenceDataListener, IView
{
    private readonly TestingDataSetViewModel _viewModel;

    public TestingDataSetWindow(UserSession session,
        IObjectCollection<TestingDataSetObject> collection, DomainEntryBase newObject)
    {
        InitializeComponent();
        _viewModel = new TestingDataSetViewModel(this, session, collection, newObject);
        DataContext = GetViewModel();
    }


    public TestingDataSetViewModel GetViewModel()
    {
        return _viewModel;
    }

    /// <summary>
    /// Exposed only through IView, so the view model can reach the UI thread without holding the
    /// concrete window type.
    /// </summary>
    Dispatcher IView.Dispatcher => Dispatcher;

    void IView.Refresh()
    {
        // Refresh, invoked through IView, closes the editor rather than reloading it, so the
        // window does not survive a refresh request.
        this.Close();
    }
}
