/*
 * A view model base for editing a CSV data template and its columns, left to subclasses for the
 * view type and Title. The constructor keeps the template, builds a column controller over it, and
 * wires five relay commands. Save validates the template, then either refreshes the session and
 * view or shows the errors. New and edit hand controller-built objects to view callbacks. Edit and
 * delete act on the shared SelectedCsvDataColumnObject.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.Validation.Validator.DatabaseModel.ImportTransaction;

public abstract class CsvDataTemplateEditor<TView> : PortfolioViewModelBase<TView> where TView : IImportColumnObserver
{
  private readonly ICommand _saveCommand;
  private readonly ICommand _cancelCommand;
  private readonly ICommand _newCsvDataColumnCommand;
  private readonly ICommand _editCsvDataColumnCommand;
  private readonly ICommand _deleteCsvDataColumnCommand;
  private readonly CsvDataColumnController _csvDataColumnController;
  private CsvDataColumnObject _selectedCsvDataColumnObject;
  private readonly CsvDataTemplateObject _csvDataTemplateObject;

  protected CsvDataTemplateEditor(TView view, UserSession userSession, IDataSession dataSession, CsvDataTemplateObject csvDataTemplateObject)
    : base(view, userSession, dataSession, false)
  {
    _csvDataTemplateObject = csvDataTemplateObject;

    // The template field must be set first, because the CsvDataTemplateObject property reads it;
    // in the other order the controller would get null.
    _csvDataColumnController = new CsvDataColumnController(Session.GetSession(), false, CsvDataTemplateObject);

    /* Setup our commands. */
    // Save command.
    _saveCommand = new RelayCommand(() =>
    {
      var validator = new CsvDataTemplateObjectValidator(CsvDataTemplateObject, true);
      if (!validator.Errors.HasErrors)
      {
        // The session and view are refreshed only when validation finds no errors.
        Session.GetSession().Refresh();
        View.Refresh();
      }
      else
      {
        EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors);
      }
    });
    // Cancel command.
    _cancelCommand = new RelayCommand(() =>
    {
      // Cancel only refreshes the view and leaves the session as it is.
      View.Refresh();
    });
    _newCsvDataColumnCommand = new RelayCommand(() =>
    {
      // The new object set comes from the controller and goes to the view with the current state.
      IObjectSet<CsvDataColumnObject> columns = GetColumnController().CreateObjectSet();
      View.OnCsvColumnsAdded(PortfolioManagerState, columns);
    });
    _editCsvDataColumnCommand = new RelayCommand(() =>
    {
      // The edit goes ahead only if ValidateEntity returns true for the current selection.
      if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedCsvDataColumnObject))
      {
        // Find corresponding CsvDataColumnObject for our CsvDataColumnObject.
        IModelSource<CsvDataColumnObject, CsvDataColumnObject> correspondingCsvDataColumnObject = GetColumnController().CreateModelSource(SelectedCsvDataColumnObject);
        View.OnCsvColumnsChanged(PortfolioManagerState, correspondingCsvDataColumnObject);
      }
    });
    _deleteCsvDataColumnCommand = new RelayCommand(() =>
    {
      // Delete needs a passing validation and then a confirmation. It removes the column from the
      // editable columns, which back CsvDataColumnObjects.
      if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedCsvDataColumnObject))
      {
        // Confirm if user wants to delete.
        if (EntityValidator.ConfirmAction(View.GetDialogService()))
        {
          // Delete our CsvDataColumnObject.
          GetColumnController().GetEditableColumns().Remove(SelectedCsvDataColumnObject);
        }
      }
    });
  }

  public abstract string Title { get; }

  public ICommand SaveCommand => _saveCommand;
  public ICommand CancelCommand => _cancelCommand;
  public ICommand NewCsvDataColumnCommand => _newCsvDataColumnCommand;
  public ICommand EditCsvDataColumnCommand => _editCsvDataColumnCommand;
  public ICommand DeleteCsvDataColumnCommand => _deleteCsvDataColumnCommand;

  protected CsvDataColumnController GetColumnController() => _csvDataColumnController;

  public ReadOnlyCustomBindingList<CsvDataColumnObject> CsvDataColumnObjects => GetColumnController().GetEditableColumns().DatabaseModelObjectCollection;

  public CsvDataColumnObject SelectedCsvDataColumnObject
  {
    get => _selectedCsvDataColumnObject;
    // The tracker argument is evaluated before SetProperty runs, so it wraps the previous
    // selection, not the new value.
    set => SetProperty(ref _selectedCsvDataColumnObject, value, () => Get(() => SelectedCsvDataColumnObject), new ColumnChangeTracker<CsvDataColumnObject>(SelectedCsvDataColumnObject));
  }

  public CsvDataTemplateObject CsvDataTemplateObject => _csvDataTemplateObject;
}
