using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;
using System.Windows.Input;

/// <summary>
/// Base view model for editing a <see cref="CustomGridObject"/>. Intended for use as a base class for
/// specialized implementations.
/// </summary>
public abstract class ColumnEditorBase<T> : PortfolioViewModelBase<T> where T : ICustomGridColumnObserver
{
    #region Fields

    /// <summary>Command invoked when the new custom grid column command is executed.</summary>
    private readonly ICommand _NewCustomGridColumnCommand;

    private readonly ICommand _EditCustomGridColumnCommand;

    private readonly ICommand _DeleteCustomGridColumnCommand;

    private readonly ICommand _MoveCustomGridColumnUpCommand;

    private readonly ICommand _MoveCustomGridColumnDownCommand;

    /// <summary>Command invoked when the save command is executed.</summary>
    private readonly ICommand _SaveCommand;

    /// <summary>Command invoked when the cancel command is executed.</summary>
    private readonly ICommand _CancelCommand;

    /// <summary>Provides the columns of the <see cref="CustomGridObject"/> being edited.</summary>
    private readonly CustomGridColumns _CustomGridColumns;

    /// <summary>The selected <see cref="CustomGridColumnObject"/> in the grid.</summary>
    private CustomGridColumnObject _SelectedCustomGridColumnObject;

    /// <summary>The <see cref="CustomGridObject"/> being edited.</summary>
    private readonly CustomGridObject _CustomGridObject;
    #endregion

    #region Properties

    /// <summary>Gets the title of the editor.</summary>
    public abstract string Title { get; }

    /// <summary>Command invoked when the save command is executed.</summary>
    public ICommand SaveCommand => _SaveCommand;

    /// <summary>Command invoked when the cancel command is executed.</summary>
    public ICommand CancelCommand => _CancelCommand;

    /// <summary>Command invoked when the new custom grid column command is executed.</summary>
    public ICommand NewCustomGridColumnCommand => _NewCustomGridColumnCommand;

    /// <summary>Command invoked when the edit custom grid column command is executed.</summary>
    public ICommand EditCustomGridColumnCommand => _EditCustomGridColumnCommand;

    /// <summary>Command invoked when the delete custom grid column command is executed.</summary>
    public ICommand DeleteCustomGridColumnCommand => _DeleteCustomGridColumnCommand;

    /// <summary>Command invoked when the move custom grid column up command is executed.</summary>
    public ICommand MoveCustomGridColumnUpCommand => _MoveCustomGridColumnUpCommand;

    /// <summary>Command invoked when the move custom grid column down command is executed.</summary>
    public ICommand MoveCustomGridColumnDownCommand => _MoveCustomGridColumnDownCommand;

    /// <summary>Gets the service that provides the columns of the edited grid.</summary>
    protected CustomGridColumns GetColumnService() => _CustomGridColumns;

    /// <summary>Editable <see cref="CustomGridColumnObject"/> collection.</summary>
    public ReadOnlyCustomBindingList<CustomGridColumnObject> CustomGridColumnObjects
        => GetColumnService().GetColumns()
            .DatabaseModelObjectCollection;

    /// <summary>The selected <see cref="CustomGridColumnObject"/> in the grid.</summary>
    public CustomGridColumnObject SelectedCustomGridColumnObject
    {
        get { return _SelectedCustomGridColumnObject; }
        set
        {
            SetProperty(
                ref _SelectedCustomGridColumnObject,
                value,
                () => Get(() => SelectedCustomGridColumnObject),
                new SelectedColumnWrapper<CustomGridColumnObject>(SelectedCustomGridColumnObject));
        }
    }

    /// <summary>The <see cref="CustomGridObject"/> being edited.</summary>
    public CustomGridObject CustomGridObject => _CustomGridObject;

    #endregion
    /// <summary>Initializes a new instance of the <see cref="ColumnEditorBase{T}"/> class.</summary>
    /// <param name="portfolioManagerState">The <typeparamref name="T"/>.</param>
    /// <param name="userSession">The <see cref="UserSession"/>.</param>
    /// <param name="dataSession">The <see cref="IDataSession"/>.</param>
    /// <param name="customGridObject">The <see cref="CustomGridObject"/> to edit.</param>
    protected ColumnEditorBase(
        T portfolioManagerState,
        UserSession userSession,
        IDataSession dataSession,
        CustomGridObject customGridObject) : base(
        portfolioManagerState,
        userSession,
        dataSession,
        false)
    {
        // Set before the column service is built, because that constructor reads the
        // CustomGridObject property.
        _CustomGridObject = customGridObject;
        _CustomGridColumns =
            new CustomGridColumns(Session.GetSession(), false, CustomGridObject);

        // Errors (the grid's name checked for duplicates too) are gathered without a dialog at this
        // point and then shown together through ShowValidationErrors on the view's dialog service.
        _SaveCommand = new RelayCommand(() =>
        {
            var validator =
                new CustomGridObjectValidator(CustomGridObject, true);

            if (!validator.Errors.HasErrors)
            {
                // The data session is refreshed before the view, so the view reloads from the
                // refreshed session.
                Session.GetSession().Refresh();
                View.Refresh();
            }
            else
            {
                EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors);
            }
        });

        // Cancel refreshes only the view and leaves the data session as it is.
        _CancelCommand = new RelayCommand(() => { View.Refresh(); });

        _NewCustomGridColumnCommand = new RelayCommand(ExecuteNewCustomGridColumnCommand);

        // Nothing reaches the view unless ValidateEntity accepts the selected column; only then
        // are criteria built for it.
        _EditCustomGridColumnCommand = new RelayCommand(() =>
        {
            if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedCustomGridColumnObject))
            {
                var columnCriteria =
                    GetColumnService().CreateColumnCriteria(SelectedCustomGridColumnObject);

                View.OnCustomColumnsChanged(PortfolioManagerState, columnCriteria);
            }
        });

        _DeleteCustomGridColumnCommand = new RelayCommand(ExecuteDeleteCustomGridColumnCommand);

        // Runs only when ValidateEntity accepts the selected column.
        _MoveCustomGridColumnUpCommand = new RelayCommand(
            () =>
            {
                if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedCustomGridColumnObject))
                {
                    GetColumnService()
                        .MoveColumnUp(SelectedCustomGridColumnObject);
                }
            });

        // Runs only when ValidateEntity accepts the selected column.
        _MoveCustomGridColumnDownCommand = new RelayCommand(
            () =>
            {
                if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedCustomGridColumnObject))
                {
                    GetColumnService()
                        .MoveColumnDown(SelectedCustomGridColumnObject);
                }
            });
    }

    #region CRUD Methods

    /// <summary>
    /// Needs no selection, so there is no validation step; the service builds the column view and
    /// the view receives it with the current state.
    /// </summary>
    private void ExecuteNewCustomGridColumnCommand()
    {
        var customGridColumnObjects = GetColumnService().CreateColumnView();

        View.OnCustomColumnsAdded(
            PortfolioManagerState,
            customGridColumnObjects);
    }

    /// <summary>
    /// Validation comes before confirmation, so the user is never asked to confirm for a selection
    /// that fails validation; both must pass before the service is touched.
    /// </summary>
    private void ExecuteDeleteCustomGridColumnCommand()
    {
        if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedCustomGridColumnObject))
        {
            if (EntityValidator.ConfirmAction(View.GetDialogService()))
            {
                GetColumnService().GetColumns().Remove(SelectedCustomGridColumnObject);
            }
        }
    }
    #endregion
}
