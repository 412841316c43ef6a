/*
 * Hosts the instrument formula screen. The constructor builds a presenter around this window and
 * the session, then binds the window to it. The presenter reports results back through the handler
 * methods, each of which opens a follow-up dialog owned by this window. It also asks for file
 * paths through the two file-prompt methods.
 */
namespace Views;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.InstrumentFormula;
using PortfolioManager.Util;
using PortfolioManager.ViewModel;

[ViewName("InstrumentFormulas")]
public sealed partial class InstrumentFormulasWindow : TradingDialogs, IInstrumentFormulaHandler, IReferenceDataListener, IView
{
    private readonly InstrumentFormulasPresenter presenter;

    public InstrumentFormulasWindow(UserSession controller)
    {
        this.InitializeComponent();
        // The presenter must exist before the next line, because DataContext comes from
        // GetPresenter and would otherwise be null.
        this.presenter = new InstrumentFormulasPresenter(this, controller);
        this.DataContext = this.GetPresenter();
    }

    /// <summary>
    /// Exposes the window's own WPF dispatcher to IView callers.
    /// </summary>
    Dispatcher IView.Dispatcher => this.Dispatcher;

    public InstrumentFormulasPresenter GetPresenter() => this.presenter;
    /// <summary>
    /// Each callback passes a factory lambda, so the dialog window is built only when the launcher
    /// invokes it, and this window is passed alongside as owner.
    /// </summary>
    public void OnInstrumentFormulasLoaded(UserSession controller, IObjectCollection<InstrumentFormulaObject> objectCollection) =>
        DialogLauncher.ShowDialogSafely(() => new CollectionWindow(controller, objectCollection), this);
    public void OnInstrumentFormulasUpdated(UserSession controller, IPersistentObjectSet<InstrumentFormulaObject> objectSet) =>
        DialogLauncher.ShowDialogSafely(() => new EditInstrumentFormulaWindow(controller, objectSet), this);
    public void OnInstrumentFormulaIdRemoved(UserSession controller, TypeSafeObjectID<InstrumentFormulaObject> currentObjectID) =>
        DialogLauncher.ShowDialogSafely(() => new ObjectTreeWindow(controller, currentObjectID), this);
    public void OnInstrumentErrorsReported(Errors errors) => DialogLauncher.ShowDialogSafely(() => new ErrorsWindow(errors), this);
    public void OnInstrumentMessagesReported(IEnumerable<ImportedFormula> formulas) => DialogLauncher.ShowDialogSafely(() => new StatusMessagesWindow(formulas), this);
    /// <summary>
    /// Prompts with a save dialog that defaults to the XML extension; ShowDialog returns a nullable
    /// bool, so both cancel (false) and null yield false with a null path.
    /// </summary>
    public bool TryParseInstrumentFormula(string title, string fileName, out string newFilename)
    {
        var saveFileDialog = new SaveFileDialog { Title = title, Filter = Strings.ANY_FILTER, FileName = fileName, DefaultExt = Strings.XML_DOT_EXTENSION };
        if (saveFileDialog.ShowDialog() == true)
        {
            newFilename = saveFileDialog.FileName;
            return true;
        }

        newFilename = null;
        return false;
    }

    /// <summary>
    /// Uses the same pattern with an open dialog and no default extension.
    /// </summary>
    public bool TryFormatInstrumentFormula(string title, out string selectedFileName)
    {
        var openFileDialog = new OpenFileDialog { Title = title, Filter = Strings.ANY_FILTER };
        if (openFileDialog.ShowDialog() == true)
        {
            selectedFileName = openFileDialog.FileName;
            return true;
        }

        selectedFileName = null;
        return false;
    }

    /// <summary>
    /// Refreshing this view closes the window.
    /// </summary>
    void IView.Refresh() => this.Close();
}
