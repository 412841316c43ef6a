/*
 * Implements the shared view-model logic for a formula editor window: it keeps a formula's
 * parameter and include lists, a cascading domain selection, and the commands that edit, insert,
 * test and save the formula. Both list managers are built from the current session for the edited
 * FormulaObject, and their collections raise ListChanged into one handler that pushes completion
 * names to the view. Choosing a top-level domain entry picks its first sibling entry, which in
 * turn loads that entry's variables and refreshes the same completion list. Test and evaluate
 * commands share TestFormula, which validates the formula, builds a FormulaQuery from the live
 * lists and shows either the value or the error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Formula.Core;
using PortfolioManager.Formula.Parameter;
using PortfolioManager.Util;
using PortfolioManager.Validation.Validator.DatabaseModel.Formula;

/// <summary>
/// Generic over the window interface T so each concrete editor supplies its own view, while all
/// command handling and selection state live here and reach the window only through View.
/// </summary>
public abstract class FormulaEditorBase<T> : PortfolioViewModelBase<T>,
    IFormulaEditorViewModel
    where T : IFormulaWindow
{
    private readonly FormulaParameterController client;
    private readonly IncludeObjectList includeClient;

    private readonly FormulaObject formulaObject;

    private IncludeObject includeObject;
    private ParameterBaseObject parameterBaseObjectObject;

    public abstract string Title { get; }

    protected FormulaEditorBase(
        T viewModel,
        UserSession state,
        IDataSession manager,
        FormulaObject obj
        ) : base(viewModel, state, manager, false)
    {
        // Must be assigned before the two managers below, because they read it back through the
        // FormulaObject property.
        formulaObject = obj;

        client = new FormulaParameterController(Session.GetSession(), false, FormulaObject);
        includeClient = new IncludeObjectList(Session.GetSession(), false, FormulaObject);

        // Both collections share one handler, so adding or removing any parameter or include
        // rebuilds the editor's completion names without a separate call.
        GetParameterManager().GetParameters().DatabaseModelObjectCollection.ListChanged += DatabaseModelObjectCollectionOnListChanged;
        GetIncludeManager().GetObjects().DatabaseModelObjectCollection.ListChanged += DatabaseModelObjectCollectionOnListChanged;

        // The catalog lookup is handed over as a delegate rather than run here; BaseDomainEntries
        // reads it through Value.
        domainEntries = new DeferredValue<IReadOnlyList<BaseDomainEntry>>(() => DomainCatalog.Current().GetTopLevelEntries());

        loadedCommand = new RelayCommand(OnLoadedCommand);
        newCommand = new RelayCommand(OnNewParameterCommand);
        editCommand = new RelayCommand(OnEditParameterCommand);
        deleteCommand = new RelayCommand(OnDeleteParameterCommand);
        newIncludeCommand = new RelayCommand(OnNewIncludeCommand);
        editIncludeCommand = new RelayCommand(OnEditIncludeCommand);
        deleteIncludeCommand = new RelayCommand(OnDeleteIncludeCommand);
        insertParameterCommand = new RelayCommand<ParameterBaseObject>(OnInsertParameter);
        insertDomainVariableCommand = new RelayCommand(OnInsertDomainVariable);
        insertFunctionCommand = new RelayCommand(OnInsertFunction);
        evaluateSelectionCommand = new RelayCommand(OnEvaluateSelectionCommand);
        saveCommand = new RelayCommand(OnSaveCommand);
        testCommand = new RelayCommand(OnTestCommand);
        cancelCommand = new RelayCommand(OnCancelCommand);

        // Runs last so the selection links are wired only after the commands and managers exist.
        InitializeLinkableObjects();
    }

    protected FormulaParameterController GetParameterManager() => client;
    protected IncludeObjectList GetIncludeManager() => includeClient;

    public FormulaObject FormulaObject => formulaObject;

    /// <summary>
    /// Exposes the manager's collection itself, so removals done through GetParameters().Remove
    /// show up here and fire the ListChanged subscription.
    /// </summary>
    public ReadOnlyCustomBindingList<ParameterBaseObject> ParameterBaseObjects => GetParameterManager().GetParameters().DatabaseModelObjectCollection;

    public ReadOnlyCustomBindingList<IncludeObject> IncludeObjects => GetIncludeManager().GetObjects().DatabaseModelObjectCollection;

    public IncludeObject SelectedIncludeObject
    {
        get => includeObject;
        set => SetProperty(ref includeObject, value, Get<IncludeObject>(() => this.SelectedIncludeObject));
    }

    public ParameterBaseObject SelectedParameterObject
    {
        get => parameterBaseObjectObject;
        set => SetProperty(ref parameterBaseObjectObject, value, Get<ParameterBaseObject>(() => this.SelectedParameterObject));
    }

    private readonly DeferredValue<IReadOnlyList<BaseDomainEntry>> domainEntries;

    public IReadOnlyList<BaseDomainEntry> BaseDomainEntries => domainEntries.Value;

    private BaseDomainEntry baseDomainEntry;
    public BaseDomainEntry SelectedBaseDomainEntry
    {
        get => baseDomainEntry;
        set => SetProperty(ref baseDomainEntry, value, Get<BaseDomainEntry>(() => this.SelectedBaseDomainEntry));
    }

    private IReadOnlyList<DomainEntryBase> compatibleDomainEntries;
    public IReadOnlyList<DomainEntryBase> CompatibleDomainEntries
    {
        get => compatibleDomainEntries;
        set => SetProperty(ref compatibleDomainEntries, value, Get<IReadOnlyList<DomainEntryBase>>(() => this.CompatibleDomainEntries));
    }

    private DomainEntryBase compatibleDomainEntry;
    public DomainEntryBase SelectedCompatibleDomainEntry
    {
        get => compatibleDomainEntry;
        set => SetProperty(ref compatibleDomainEntry, value, Get<DomainEntryBase>(() => this.SelectedCompatibleDomainEntry));
    }

    /// <summary>
    /// Stays null until a compatible entry is chosen; GetCompletionExpressions treats null as no
    /// variables.
    /// </summary>
    private IReadOnlyCollection<DomainEntryVariable> compatibleDomainEntryVariable = null;
    public IReadOnlyCollection<DomainEntryVariable> SelectedCompatibleDomainEntryVariables
    {
        get => compatibleDomainEntryVariable;
        set => SetProperty(ref compatibleDomainEntryVariable, value, Get<IReadOnlyCollection<DomainEntryVariable>>(() => this.SelectedCompatibleDomainEntryVariables));
    }

    private DomainEntryVariable domainEntryVariable;
    public DomainEntryVariable SelectedDomainEntryVariable
    {
        get => domainEntryVariable;
        set => SetProperty(ref domainEntryVariable, value, Get<DomainEntryVariable>(() => this.SelectedDomainEntryVariable));
    }

    public ICommand LoadedCommand => loadedCommand;
    public ICommand NewParameterCommand => newCommand;
    public ICommand EditParameterCommand => editCommand;
    public ICommand DeleteParameterCommand => deleteCommand;
    public ICommand NewIncludeCommand => newIncludeCommand;
    public ICommand EditIncludeCommand => editIncludeCommand;
    public ICommand DeleteIncludeCommand => deleteIncludeCommand;
    public ICommand InsertParameterCommand => insertParameterCommand;
    public ICommand InsertDomainVariableCommand => insertDomainVariableCommand;
    public ICommand InsertFunctionCommand => insertFunctionCommand;
    public ICommand EvaluateSelectionCommand => evaluateSelectionCommand;
    public ICommand SaveCommand => saveCommand;
    public ICommand TestCommand => testCommand;
    public ICommand CancelCommand => cancelCommand;

    #region Linkable Objects
    private void InitializeLinkableObjects()
    {
        // Selecting a top-level entry writes its key into the formula and loads its siblings, then
        // selects the first one; on an empty sibling list FirstOrDefault gives null, which the
        // second link's non-null guard is there for.
        GetPropertyChangedLinks().SubscribeLazy(this, a => a.SelectedBaseDomainEntry, () => SelectedBaseDomainEntry != null,
            delegate
            {
                FormulaObject.DomainKey = SelectedBaseDomainEntry.Key;

                CompatibleDomainEntries = DomainCatalog.Current().GetSiblingEntries(SelectedBaseDomainEntry);
                SelectedCompatibleDomainEntry = CompatibleDomainEntries.FirstOrDefault();
            });

        GetPropertyChangedLinks().SubscribeLazy(this, a => a.SelectedCompatibleDomainEntry, () => SelectedCompatibleDomainEntry != null,
            delegate
            {
                // Completes the cascade: the chosen sibling's variables become the selectable list
                // and are sent to the editor as completion names, so a domain change alone updates
                // suggestions.
                SelectedCompatibleDomainEntryVariables = DomainCatalog.Current().GetDomainValues()[SelectedCompatibleDomainEntry];
                UpdateDomainEntryVariablesInEditor();
            });
    }
    #endregion

    #region EventHandler

    /// <summary>
    /// Ignores which list changed and how; any change triggers a full rebuild of the completion
    /// names.
    /// </summary>
    private void DatabaseModelObjectCollectionOnListChanged(object sender, ListChangedEventArgs e)
    {
        UpdateDomainEntryVariablesInEditor();
    }
    #endregion

    #region Commands
    private readonly ICommand loadedCommand;
    private void OnLoadedCommand()
    {
        // Puts the stored formula code into the editor before the domain is restored, so later tag
        // updates apply to loaded text.
        View.AddFormulaTag(FormulaObject.Code);

        // Restores the saved domain only when the catalog still knows its key; assigning
        // SelectedBaseDomainEntry then runs the link chain, which writes the same key back and
        // loads the sibling variables.
        if (DomainCatalog.Current().TryGetEntry(FormulaObject.DomainKey, out var baseDomainEntry))
        {
            SelectedBaseDomainEntry = baseDomainEntry;
        }

        // Called even when the key is unknown so parameter names still reach the editor with no
        // domain variables.
        UpdateDomainEntryVariablesInEditor();
    }

    private readonly ICommand newCommand;
    private void OnNewParameterCommand()
    {
        // Hands the parameter data source to the view, which owns the dialog for creating a new
        // parameter.
        var state = GetParameterManager().GetParametersDataSource();
        View.OnParametersLoaded(PortfolioManagerState, state);
    }

    private readonly ICommand editCommand;
    private void OnEditParameterCommand()
    {
        // Returns early when ValidateEntity rejects the current selection, so nothing below runs
        // without a chosen parameter.
        if (!EntityValidator.ValidateEntity(View.GetDialogService(), SelectedParameterObject))
        {
            return;
        }

        // Wraps the selected parameter for editing; HandleEditorCommand then routes it by its
        // concrete type.
        IModelSource<ParameterBaseObject, ParameterBaseObject> state = GetParameterManager().GetParameterTransform<ParameterBaseObject>(SelectedParameterObject);
        HandleEditorCommand(state);
    }

    private readonly ICommand deleteCommand;
    private void OnDeleteParameterCommand()
    {
        if (!EntityValidator.ValidateEntity(View.GetDialogService(), SelectedParameterObject))
        {
            return;
        }

        // Deletion needs both a valid selection and the user's confirmation; the removal raises
        // ListChanged, so completion names drop the parameter automatically.
        if (EntityValidator.ConfirmAction(View.GetDialogService()))
        {
            GetParameterManager().GetParameters().Remove(SelectedParameterObject);
        }
    }

    private readonly ICommand newIncludeCommand;
    private void OnNewIncludeCommand()
    {
        var state = GetIncludeManager().CreateQuery();
        // Passes the current completion names so the include dialog can offer the same parameter
        // and variable names as the main editor.
        View.OnIncludesLoaded(PortfolioManagerState, state, GetCompletionExpressions());
    }

    private readonly ICommand editIncludeCommand;
    private void OnEditIncludeCommand()
    {
        if (!EntityValidator.ValidateEntity(View.GetDialogService(), SelectedIncludeObject))
        {
            return;
        }

        // Looks up the manager's own entry for the selection and opens it with the same completion
        // names as a new include.
        var state = GetIncludeManager().FindItem(SelectedIncludeObject);

        View.OnIncludesUpdated(PortfolioManagerState, state, GetCompletionExpressions());
    }

    private readonly ICommand deleteIncludeCommand;
    private void OnDeleteIncludeCommand()
    {
        if (!EntityValidator.ValidateEntity(View.GetDialogService(), SelectedIncludeObject))
        {
            return;
        }

        if (EntityValidator.ConfirmAction(View.GetDialogService()))
        {
            // Like parameter deletion, removing from the include collection fires the shared
            // ListChanged handler.
            GetIncludeManager().GetObjects().Remove(SelectedIncludeObject);
        }
    }

    private readonly ICommand insertParameterCommand;
    private void OnInsertParameter(ParameterBaseObject obj)
    {
        // Uses the command argument directly rather than SelectedParameterObject, so the view
        // decides which parameter's name is inserted.
        View.SetFormulaTitle(obj.Name);
    }

    private readonly ICommand insertDomainVariableCommand;
    private void OnInsertDomainVariable()
    {
        if (!EntityValidator.ValidateEntity(View.GetDialogService(), SelectedDomainEntryVariable))
        {
            return;
        }

        // Inserts only the variable's name; its value is supplied when the formula runs.
        View.SetFormulaTitle(SelectedDomainEntryVariable.Name);
    }

    private readonly ICommand insertFunctionCommand;
    private void OnInsertFunction()
    {
        // The view owns function selection; a false return ends the command with no change to the
        // editor.
        if (!View.TryGetFunctionInfo(out var finfo))
        {
            return;
        }

        View.SetFormulaTitle(finfo.Name);
    }

    private readonly ICommand testCommand;
    private void OnTestCommand()
    {
        // The formula runs against live session data with the current parameter and include lists,
        // not saved copies, and with the default values of its domain's variables.
        TestFormula(baseFormula => baseFormula.ExecuteWithValues(new Dictionary<string, object>()));
    }

    /// <summary>
    /// Shared by the test and evaluate commands, which differ only in the execute delegate passed
    /// in.
    /// </summary>
    private void TestFormula(Func<FormulaQuery, Result<FormulaValue>> execute)
    {
        // Validation runs first and, as a side effect, copies the editor text into
        // FormulaObject.Code even when it then fails.
        if (!ValidateFormulaObject())
        {
            return;
        }

        // The run uses GetCode, read separately from the GetFormulaTag text that validation
        // stored.
        var code = View.GetCode();

        // Blank or whitespace-only code shows a message instead of building a query, so execute
        // never receives empty code.
        if (string.IsNullOrWhiteSpace(code))
        {
            EntityValidator.ShowMessage(View.GetDialogService());
            return;
        }

        // The query is built fresh for each run from the current selections and lists.
        var testResult = execute(CreateBaseFormula(code));

        // Only a Valid result shows its value; any other ResultType is reported through its Error.
        if (testResult.ResultType == ResultType.Valid)
        {
            View.GetDialogService().ShowMessage(testResult.Value.ToString(), ResourceStrings.Lookup(-467476665), MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
        }
        else
        {
            EntityValidator.ShowFailure(View.GetDialogService(), testResult.Error);
        }
    }

    private readonly ICommand evaluateSelectionCommand;
    /// <summary>
    /// The formula runs with the values of the testing data set the user picks; its result is
    /// shown as a test's.
    /// </summary>
    private void OnEvaluateSelectionCommand()
    {
        // Without a chosen testing data set the command does nothing, not even validation.
        if (View.TryGetTestingDataSet(PortfolioManagerState, out TestingDataSetObject testingDataSet))
        {
            TestFormula(baseFormula => baseFormula.ExecuteWithTestingData(testingDataSet));
        }
    }

    private readonly ICommand saveCommand;
    private void OnSaveCommand()
    {
        // An invalid formula is not saved; its edited code still stays in FormulaObject.Code
        // because validation wrote it.
        if (!ValidateFormulaObject())
        {
            return;
        }

        // Refreshes the session before the view so the window redraws from the refreshed session
        // state.
        Session.GetSession().Refresh();
        View.Refresh();
    }

    private readonly ICommand cancelCommand;
    private void OnCancelCommand()
    {
        // Refreshes the view only; no session refresh happens on cancel.
        View.Refresh();
    }
    #endregion

    #region Methods

    /// <summary>
    /// Routes the wrapped parameter to one View method per concrete parameter type; the is checks
    /// run in order and the first match wins, so a subtype placed after its base type would never
    /// reach its own branch.
    /// </summary>
    private void HandleEditorCommand(IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> state)
    {
        if (state.Current() is BoolParameterObject)
        {
            View.OnParametersAdded(PortfolioManagerState, state);
        }
        else if (state.Current() is DateTimeParameterObject)
        {
            View.OnParametersModified(PortfolioManagerState, state);
        }
        else if (state.Current() is StringParameterObject)
        {
            View.OnParametersRemoved(PortfolioManagerState, state);
        }
        else if (state.Current() is IntegerParameterObject)
        {
            View.OnParameterFlagsChanged(PortfolioManagerState, state);
        }
        else if (state.Current() is DoubleParameterObject)
        {
            View.OnParameterDefaultsChanged(PortfolioManagerState, state);
        }
        else if (state.Current() is DecimalParameterObject)
        {
            View.OnParameterTypesChanged(PortfolioManagerState, state);
        }
        else if (state.Current() is AccountParameterObject)
        {
            View.OnParameterSourcesChanged(PortfolioManagerState, state);
        }
        else if (state.Current() is WatchListParameterObject)
        {
            View.OnParameterUnitsChanged(PortfolioManagerState, state);
        }
        else if (state.Current() is TradeGroupParameterObject)
        {
            View.OnParameterRangesChanged(PortfolioManagerState, state);
        }
        else if (state.Current() is TradeGroupsParameterObject)
        {
            View.OnParameterLabelsChanged(PortfolioManagerState, state);
        }
        else if (state.Current() is TradeGroupUnionParameterObject)
        {
            View.OnParameterValuesChanged(PortfolioManagerState, state);
        }
        else if (state.Current() is TradeGroupUnionsParameterObject)
        {
            View.OnParameterDescriptionsChanged(PortfolioManagerState, state);
        }
        else if (state.Current() is CurrencyParameterObject)
        {
            View.OnParameterFormatsChanged(PortfolioManagerState, state);
        }
        else if (state.Current() is TickerParameterObject)
        {
            View.OnParameterVisibilityChanged(PortfolioManagerState, state);
        }
        else
        {
            // Any parameter type not listed above throws, so a new parameter class needs its own
            // branch here.
            throw new Exception($"{nameof(ParameterBaseObject)} {state.Current().GetType()} unknown.");
        }
    }

    /// <summary>
    /// Yields parameter names first, then the selected entry's variable names; with parameters a
    /// and b and variable x the result is a, b, x.
    /// </summary>
    private IEnumerable<string> GetCompletionExpressions()
    {
        // Parameter
        var parameterNames = from p in ParameterBaseObjects
            select p.Name;

        // Variablen
        var domainNames =
            (SelectedCompatibleDomainEntryVariables ?? Enumerable.Empty<DomainEntryVariable>()).Select(a => a.Name) ?? Enumerable.Empty<string>();

        // Concat is lazy, so the names are read when the view enumerates them, not when this
        // method returns.
        return parameterNames.Concat(domainNames);
    }

    /// <summary>
    /// Single route for pushing completion names, used by loading, the domain link and list
    /// changes.
    /// </summary>
    private void UpdateDomainEntryVariablesInEditor()
    {
        View.SetFormulaTags(GetCompletionExpressions());
    }

    private FormulaQuery CreateBaseFormula(string code)
    {
        // A new state object wraps the current portfolio state and session for each run.
        var state = new BusinessModelStateImpl(PortfolioManagerState, Session.GetSession());

        // Passes the live parameter and include collections, so unsaved additions and deletions
        // take part in the run.
        return new FormulaQuery
        (
            state, formulaObject.Name,
            SelectedBaseDomainEntry, code,
            GetParameterManager().GetParameters().DatabaseModelObjectCollection,
            GetIncludeManager().GetObjects().DatabaseModelObjectCollection
        );
    }

    private bool ValidateFormulaObject()
    {
        // Copies the editor text into the model before validating, so the validator checks what
        // the user typed, not the last saved code.
        FormulaObject.Code = View.GetFormulaTag();

        var validator = new FormulaObjectValidator(FormulaObject, true);
        if (!validator.Errors.HasErrors)
        {
            return true;
        }

        // Errors are shown to the user here, so callers only need the false return to stop.
        EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors);
        return false;
    }
    #endregion
}
