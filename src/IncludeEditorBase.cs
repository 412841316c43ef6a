using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Common.Extension;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Validation.Validator.DatabaseModel.Formula;

/// <summary>
/// Base for include editors; the include's code is edited through the view's name list.
/// </summary>
public abstract class IncludeEditorBase<TView> : PortfolioViewModelBase<TView> where TView : INameList {
    private readonly IEnumerable<string> _includeGroups;
    private readonly IEnumerable<IncludeObject> _includeObjects;
    private readonly ICommand _loadedCommand;
    private readonly ICommand _saveCommand;
    private readonly ICommand _cancelCommand;
    private readonly IncludeObject _includeObject;

    public abstract string Title { get; }

    protected IncludeEditorBase(TView view, UserSession userSession, IDataSession dataSession, IEnumerable<IncludeObject> includeObjects, IncludeObject includeObject, IEnumerable<string> includeGroups) : base(view, userSession, dataSession, false) {
        _includeObjects = includeObjects;
        _includeObject = includeObject;
        _includeGroups = includeGroups;
        // Runs when the view loads: puts the current code into the view, then the available
        // groups.
        _loadedCommand = new RelayCommand(LoadedCommandAction, false);
        _saveCommand = new RelayCommand(
            () => {
                // The view's text is written into the include before validation, so it stays on
                // the object even when validation fails.
                IncludeObject.Code = View.GetName();
                // Validation checks the include against the other includes supplied by the caller.
                var validator = new IncludeObjectValidator(_includeObjects, IncludeObject);
                if (!validator.Errors.HasErrors) {
                    // Without errors, the data session and view are refreshed; otherwise the
                    // errors are shown and the view is left as it is.
                    Session.GetSession().Refresh();
                    View.Refresh();
                    return;
                }

                EntityValidator.ShowValidationErrors(View.GetMessageHost(), validator.Errors);
            },
            false);
        _cancelCommand = new RelayCommand(
            () => {
                // Cancel only refreshes the view and leaves the include's code unchanged.
                View.Refresh();
                return;
            },
            false);
    }

    public ICommand LoadedCommand {
        get {
            return _loadedCommand;
        }
    }

    public ICommand SaveCommand {
        get {
            return _saveCommand;
        }
    }

    public ICommand CancelCommand {
        get {
            return _cancelCommand;
        }
    }

    public IncludeObject IncludeObject {
        get {
            return _includeObject;
        }
    }

    private void LoadedCommandAction() {
        View.AddName(IncludeObject.Code);
        View.SetNames(_includeGroups);
    }
}
