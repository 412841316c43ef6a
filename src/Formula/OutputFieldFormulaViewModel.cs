using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// Shared editor view model for one instrument formula: its name, type and output fields. A new
/// field opens the field picker, an edit opens the field editor (both through the window,
/// IOutputFieldFormulaListener); save checks the formula before the data session is refreshed and
/// the window closed. Derived editors supply only the title.
/// </summary>
public abstract class OutputFieldFormulaViewModel<T> : PortfolioViewModelBase<T> where T : IOutputFieldFormulaListener
{
    private readonly InstrumentFormulaObject instrumentFormulaObject;
    private readonly OutputFieldFormulaList outputFields;
    private OutputFieldFormulaObject selectedOutputFieldFormulaObject;

    protected OutputFieldFormulaViewModel(T view, UserSession session, IDataSession dataSession, InstrumentFormulaObject instrumentFormulaObject)
        : base(view, session, dataSession, false)
    {
        this.instrumentFormulaObject = instrumentFormulaObject;
        outputFields = new OutputFieldFormulaList(dataSession, false, instrumentFormulaObject);

        NewOutputFieldCommand = new RelayCommand(() => View.OnObjectsInserted(PortfolioManagerState, outputFields.CreateQuery()));
        EditOutputFieldCommand = new RelayCommand(() =>
        {
            if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedOutputFieldFormulaObject))
            {
                View.OnObjectsChanged(PortfolioManagerState, outputFields.MatchItem(SelectedOutputFieldFormulaObject));
            }
        });
        DeleteOutputFieldCommand = new RelayCommand(() =>
        {
            // Only a selected field the user confirms is removed; the change is saved with the
            // formula.
            if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedOutputFieldFormulaObject) && EntityValidator.ConfirmAction(View.GetDialogService()))
            {
                outputFields.GetParameters().Remove(SelectedOutputFieldFormulaObject);
            }
        });
        SaveCommand = new RelayCommand(() =>
        {
            var validator = new InstrumentFormulaObjectValidator(InstrumentFormulaObject, true);
            if (!validator.Errors.HasErrors)
            {
                Session.GetDataSession().Refresh();
                View.Refresh();
            }
            else
            {
                EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors);
            }
        });
        // Cancel only closes the window; the unsaved changes go with its data session.
        CancelCommand = new RelayCommand(() => View.Refresh());
    }

    public abstract string Title { get; }

    public InstrumentFormulaObject InstrumentFormulaObject => instrumentFormulaObject;

    public ReadOnlyCustomBindingList<OutputFieldFormulaObject> OutputFieldFormulaObjects => outputFields.GetParameters().DatabaseModelObjectCollection;

    public OutputFieldFormulaObject SelectedOutputFieldFormulaObject
    {
        get => selectedOutputFieldFormulaObject;
        set => SetProperty(ref selectedOutputFieldFormulaObject, value, nameof(SelectedOutputFieldFormulaObject));
    }

    public ICommand NewOutputFieldCommand { get; }

    public ICommand EditOutputFieldCommand { get; }

    public ICommand DeleteOutputFieldCommand { get; }

    public ICommand SaveCommand { get; }

    public ICommand CancelCommand { get; }

    /// <summary>
    /// The output fields of the edited formula.
    /// </summary>
    protected OutputFieldFormulaList GetFormulaService() => outputFields;
}

/// <summary>
/// The window that edits a stored instrument formula (InstrumentFormulaViewModel's view).
/// </summary>
public interface FormulaListHost : IOutputFieldFormulaListener
{
}

/// <summary>
/// The window that makes a new instrument formula (InstrumentFormulaPage's view).
/// </summary>
public interface FormulaPageContext : IOutputFieldFormulaListener
{
}
