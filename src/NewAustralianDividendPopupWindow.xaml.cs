/*
 * Wizard window for entering a new Australian dividend. It builds its AustralianDividendPage view
 * model from itself, the session and the edit-row collection, then binds that model as
 * DataContext.
 */
using PortfolioManager.DatabaseModel;
using System.Windows.Threading;
using Views;

[ViewName("NewAustralianDividend")]
public sealed class NewAustralianDividendWindow : WizardWindowBase, AustralianDividendModel, IRecordCounter, IReferenceDataListener, IView
{
  readonly AustralianDividendPage viewModel;

  public NewAustralianDividendWindow(UserSession session, IObjectCollection<AustralianDividendObject> dividendsNewEditRow)
  {
    viewModel = new AustralianDividendPage(this, session, dividendsNewEditRow);

    this.DataContext = ViewModel();
  }

  public AustralianDividendPage ViewModel()
  {
    return viewModel;
  }

  Dispatcher IView.Dispatcher
  {
    get { return this.Dispatcher; }
  }

  /// <summary>
  /// A refresh request closes the window instead of redrawing it.
  /// </summary>
  void IView.Refresh()
  {
    this.Close();
  }
}
