/*
 * Base view model for parameter edit dialogs. It holds the edited parameter object and the other
 * parameters, and exposes Save and Cancel commands. Save validates the edited object against those
 * parameters. When validation passes, Save refreshes the data session and then calls View.Refresh,
 * which the shown views implement as closing. When validation fails, Save shows the errors through
 * the view's dialog service and leaves the dialog open. Cancel calls View.Refresh without
 * validating or refreshing the session.
 */
using PortfolioManager.DatabaseModel.Formula;
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Validation.Validator.DatabaseModel.Formula;

public abstract class ParameterEditorBase<T0, T1> : PortfolioViewModelBase<T0> where T0 : IParameterEditorHost where T1 : ParameterBaseObject
{
    /// <summary>
    /// Given to ParameterObjectValidator together with the edited object each time Save runs.
    /// </summary>
    private readonly IEnumerable<ParameterBaseObject> _parameterObjects;
    private readonly ICommand _saveCommand;
    private readonly ICommand _cancelCommand;
    private readonly T1 _parameterBaseObject;
    public abstract string Title { get; }

    protected ParameterEditorBase(T0 view, UserSession userSession, IDataSession dataSession, IEnumerable<ParameterBaseObject> parameterObjects, T1 parameterBaseObject) : base(view, userSession, dataSession, false)
    {
        _parameterObjects = parameterObjects;
        _parameterBaseObject = parameterBaseObject;
        _saveCommand = new RelayCommand(() =>
        {
            var validator = new ParameterObjectValidator(_parameterObjects, ParameterBaseObject);
            if (!validator.Errors.HasErrors)
            {
                Session.GetSession().Refresh();
                View.Refresh();
            }
            else
            {
                EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors);
            }
        }, false);
        _cancelCommand = new RelayCommand(() =>
        {
            View.Refresh();
        }, false);
    }

    public ICommand SaveCommand => _saveCommand;
    public ICommand CancelCommand => _cancelCommand;

    public T1 ParameterBaseObject => _parameterBaseObject;
}
