/*
 * Base view model for editing one custom grid column alongside its sibling columns. Save validates
 * the column against the siblings: if it passes, the session and then the view are refreshed;
 * otherwise the errors are shown through the view's dialog service. Cancel only refreshes the
 * view. The formulas offered to the editor come from a factory that runs against the column's grid
 * target.
 */
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Validation.Validator.DatabaseModel;
using System.Collections.Generic;
using System.Windows.Input;

public abstract class CustomGridColumnEditorBase<T> : PortfolioViewModelBase<T>
   where T : IEntity
{
    private readonly IEnumerable<CustomGridColumnObject> columns;
    private readonly ICommand saveCommand;
    private readonly ICommand cancelCommand;
    /// <summary>
    /// Holds only the factory lambda built in the constructor; the formula query runs when
    /// FormulaObjects reads Value.
    /// </summary>
    private readonly DeferredValue<ObservableReadOnlyCollection<FormulaObject>> formulaObjects;
    private readonly CustomGridColumnObject column;

    public abstract string Title { get; }

    protected CustomGridColumnEditorBase(T aDomainObject, UserSession session, IDataSession dataSession, IEnumerable<CustomGridColumnObject> customGridColumnObjects, CustomGridColumnObject customerGridColumnObject)
        : base(aDomainObject, session, dataSession, false)
    {
        this.columns = customGridColumnObjects;
        this.column = customerGridColumnObject;
        this.saveCommand = new RelayCommand(() =>
        {
            // Validation needs both the sibling list and this column so that rules across columns
            // can be checked; the result is read from Errors.
            var validator = new CustomGridColumnObjectValidator(this.columns, this.CustomGridColumnObject);

            if (!validator.Errors.HasErrors)
            {
                this.Session.GetSession().Refresh();
                this.View.Refresh();
            }
            else
                EntityValidator.ShowValidationErrors(this.View.GetDialogService(),
                                                     validator.Errors);
        }, false);
        this.cancelCommand = new RelayCommand(() => this.View.Refresh(), false);
        this.formulaObjects = new DeferredValue<ObservableReadOnlyCollection<FormulaObject>>(() =>
        {
            // The formulas depend on what the column's grid targets: the target type picks the
            // domain entry whose formula group is loaded.
            var aBaseDomainEntry = DomainCatalog.Current().GetEntryForGridTarget(this.column.CustomGridObject.CustomGridTargetType);
            return this.Session.TransactionScopeContext().GetFormulasForGroup(aBaseDomainEntry);
        });
    }

    public ICommand SaveCommand { get { return this.saveCommand; } }
    public ICommand CancelCommand { get { return this.cancelCommand; } }
    public ObservableReadOnlyCollection<FormulaObject> FormulaObjects { get { return this.formulaObjects.Value; } }
    public CustomGridColumnObject CustomGridColumnObject { get { return this.column; } }
}
