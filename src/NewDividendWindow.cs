using System.Windows.Threading;
using PortfolioManager.DatabaseModel;
using Views;

/// <summary>
/// A wizard window for a new dividend whose DividendEditor, built over the session and dividend
/// collection, serves as its data context.
/// </summary>
[ViewName("NewDividend")]
public sealed class NewDividendWindow : WizardViewBase, DividendModel, IOrdinalProvider, IReferenceDataListener, IView
{
    private readonly DividendEditor editor;

    public NewDividendWindow(UserSession session, IObjectCollection<DividendObject> dividends)
    {
        // The editor must exist before DataContext is set, because GetViewModel returns this
        // field.
        editor = new DividendEditor(this, session, dividends);
        DataContext = GetViewModel();
    }

    public DividendEditor GetViewModel()
    {
        return editor;
    }

    Dispatcher IView.Dispatcher
    {
        get { return Dispatcher; }
    }

    /// <summary>
    /// Refresh through IView closes this window.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }
}
