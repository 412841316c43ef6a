using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// Base of the output field formula editors (OutputFieldFormulaEditor, EditOutputFieldFormulaViewModel):
/// edits one output field of an instrument formula; save checks it by its rules and against the
/// names of the other fields before the data session is refreshed and the editor closed.
/// </summary>
public abstract class DistinctSortedTypeHierarchyWrapper<TView> : PortfolioViewModelBase<TView> where TView : IReferenceDataListener
{
    private readonly IEnumerable<OutputFieldFormulaObject> outputFieldFormulaObjects;
    private readonly OutputFieldFormulaObject outputFieldFormulaObject;
    private readonly ICommand saveCommand;
    private readonly ICommand cancelCommand;

    protected DistinctSortedTypeHierarchyWrapper(TView view, UserSession userSession, IDataSession dataSession, IEnumerable<OutputFieldFormulaObject> outputFieldFormulaObjects, OutputFieldFormulaObject outputFieldFormulaObject)
        : base(view, userSession, dataSession, false)
    {
        this.outputFieldFormulaObjects = outputFieldFormulaObjects;
        this.outputFieldFormulaObject = outputFieldFormulaObject;
        saveCommand = new RelayCommand(() =>
        {
            var errors = new PortfolioManager.Util.Errors();
            errors.AddErrors(new OutputFieldFormulaObjectValidator(OutputFieldFormulaObject).Errors);
            // The field itself is excluded by reference, so re-saving it is no duplicate.
            if (this.outputFieldFormulaObjects.Any(o => o != OutputFieldFormulaObject && o.Name == OutputFieldFormulaObject.Name))
            {
                errors.AddError(OutputFieldFormulaObject.Name ?? string.Empty, new ErrorResult("The name is already used by another output field."));
            }

            if (!errors.HasErrors)
            {
                Session.GetSession().Refresh();
                View.Refresh();
            }
            else
            {
                EntityValidator.ShowValidationErrors(View.GetDialogService(), errors);
            }
        }, false);
        // Cancel only closes the editor through its host; the field keeps any edits until the
        // data session is refreshed.
        cancelCommand = new RelayCommand(() => View.Refresh(), false);
    }

    public abstract string Title { get; }

    public ICommand SaveCommand => saveCommand;

    public ICommand CancelCommand => cancelCommand;

    public OutputFieldFormulaObject OutputFieldFormulaObject => outputFieldFormulaObject;
}
