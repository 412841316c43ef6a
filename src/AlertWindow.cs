using PortfolioManager.DatabaseModel;
using System.Windows.Threading;

[ViewName("NewAlert")]
public sealed class AlertWindow : Views.SharedBaseWindow, PageContext, IViewComponent, IReferenceDataListener, IView {
    private readonly AlertsPage alertsPage;

    public AlertWindow(UserSession session, IObjectCollection<AlertObject> alerts) {
        // The page receives this window as its page context before the data context is set, so
        // bindings resolve against an already constructed page.
        this.alertsPage = new AlertsPage(this, session, alerts);
        this.DataContext = GetViewModel();
    }

    public AlertsPage GetViewModel() {
        return this.alertsPage;
    }

    Dispatcher IView.Dispatcher => this.Dispatcher;

    /// <summary>
    /// Refresh closes the window rather than redrawing it.
    /// </summary>
    void IView.Refresh() {
        this.Close();
    }
}
