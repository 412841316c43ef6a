using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.ImportTransaction;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Util;
using PortfolioManager.Validation.Validator.DatabaseModel.ImportTransaction;

/// <summary>
/// Base class for a CSV Data Column object
/// </summary>
/// <typeparam name="TView">Type of view that is wrapped in the view model</typeparam>
public abstract class CsvColumnViewModelBase<TView> : PortfolioViewModelBase<TView> where TView : IFormulaDocument
{
    #region Fields

    /// <summary>
    /// A collection of columns present in the import csv
    /// </summary>
    private readonly IEnumerable<CsvDataColumnObject> csvDataColumnObjects;
    private readonly ICommand saveCommand;
    private readonly ICommand cancelCommand;
    private readonly ICommand testCodeCommand;

    /// <summary>
    /// Backing CSV data column object
    /// </summary>
    private readonly CsvDataColumnObject csvDataColumnObject;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Constructor
    /// Handles command initialization
    /// </summary>
    /// <param name="view">View</param>
    /// <param name="userSession">User session</param>
    /// <param name="dataSession">Data session</param>
    /// <param name="csvDataColumnObjects">Columns present in the import csv</param>
    /// <param name="csvDataColumnObject">Wrapped CSV data column object</param>
    protected CsvColumnViewModelBase(TView view, UserSession userSession, IDataSession dataSession, IEnumerable<CsvDataColumnObject> csvDataColumnObjects, CsvDataColumnObject csvDataColumnObject) : base(view, userSession, dataSession, false)
    {
        this.csvDataColumnObjects = csvDataColumnObjects;
        this.csvDataColumnObject = csvDataColumnObject;

        // Save copies the editor code into the column first, so the validator checks the text
        // currently shown rather than the last saved value.
        this.saveCommand = new RelayCommand(delegate 
        {
            TView currentView = base.View;
            this.CsvDataColumnObject.PreprocessingCode = currentView.GetFormulaKey();
            var validator = new CsvDataColumnObjectValidator(this.csvDataColumnObjects, this.CsvDataColumnObject);
            // On validation errors the method returns before refreshing the data session, leaving
            // the edited values in place for correction.
            if (validator.Errors.HasErrors)
            {
                TView view2 = base.View;
                EntityValidator.ShowValidationErrors(view2.GetDialogService(), validator.Errors);
                return;
            }
            Session.GetSession().Refresh();
            currentView = base.View;
            currentView.Refresh();
        }, false);
        // Cancel only refreshes the view; it does not touch the column object itself.
        this.cancelCommand = new RelayCommand(delegate
        {
            TView currentView = base.View;
            currentView.Refresh();
        }, false);
        this.testCodeCommand = new RelayCommand(new Action(this.TestCode), false);
        // Must run after the column object is stored, since the links read it to raise the
        // enabled-state properties.
        this.LinkPropertyChanges();
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Command to save
    /// </summary>
    public ICommand SaveCommand
    {
        get
        {
            return this.saveCommand;
        }
    }

    /// <summary>
    /// Command to cancel
    /// </summary>
    public ICommand CancelCommand
    {
        get
        {
            return this.cancelCommand;
        }
    }

    /// <summary>
    /// Command to test code
    /// </summary>
    public ICommand TestCodeCommand
    {
        get
        {
            return this.testCodeCommand;
        }
    }

    /// <summary>
    /// Collection of currency objects
    /// </summary>
    public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects
    {
        get
        {
            return Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;
        }
    }

    /// <summary>
    /// Gets the wrapped CsvDataColumnObject 
    /// </summary>
    public CsvDataColumnObject CsvDataColumnObject
    {
        get
        {
            return this.csvDataColumnObject;
        }
    }

    /// <summary>
    /// Enables / Disables (readonly) the code section of the view
    /// </summary>
    public bool IsPreprocessingCodeEnabled
    {
        get
        {
            // Code is editable for both Preprocess and GenerateNewColumn; every other type leaves
            // it read-only.
            if (this.CsvDataColumnObject.PreprocessingType == PreprocessingType.Preprocess)
            {
                return true;
            }

            return this.CsvDataColumnObject.PreprocessingType == PreprocessingType.GenerateNewColumn;
        }
    }

    /// <summary>
    /// Enables / Disables (readonly) the new column name section of the view
    /// </summary>
    public bool IsNewColumnNameEnabled
    {
        get
        {
            return this.CsvDataColumnObject.PreprocessingType == PreprocessingType.GenerateNewColumn;
        }
    }

    /// <summary>
    /// Gets the command's title
    /// </summary>
    public abstract string Title
    {
        get;
    }

    #endregion

    #region Methods

    private void LinkPropertyChanges()
    {
        var linker = this.GetPropertyChangedLinks();
        CsvDataColumnObject cDO = this.CsvDataColumnObject;
        // Each subscription re-raises a bool property whenever PreprocessingType changes, so the
        // view's enabled states track the dropdown.
        linker.SubscribeLazy<CsvDataColumnObject, PreprocessingType, bool>(cDO, column => column.PreprocessingType, () => this.IsPreprocessingCodeEnabled);
        var linker2 = this.GetPropertyChangedLinks();
        CsvDataColumnObject columnObject = this.CsvDataColumnObject;
        linker2.SubscribeLazy<CsvDataColumnObject, PreprocessingType, bool>(columnObject, column => column.PreprocessingType, () => this.IsNewColumnNameEnabled);
    }

    /// <summary>
    /// Checks the code before asking for a key, so an empty code box is reported even when no key
    /// would be entered.
    /// </summary>
    private void TestCode()
    {
        TView view = base.View;
        string code = view.GetFormulaKey();
        if (string.IsNullOrWhiteSpace(code))
        {
            view = base.View;
            view.GetDialogService().ShowMessage("C# Code can not be empty!", "Message", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None);
            return;
        }
        string key;
        view = base.View;
        // If no key text is obtained, the test ends silently with no message.
        if (view.TryGetFormulaText(out key))
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                view = base.View;
                view.GetDialogService().ShowMessage("Key can not be empty!", "Message", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None);
                return;
            }
            // The key is passed to the code as the import passes a cell: as "Value", and as the
            // row's only value in "Values"; an error result is shown as a failure and the value
            // otherwise as an info message.
            Result<string> result = ResultConverter.ExtractString(new FormulaEvaluator(new BusinessModelStateImpl(PortfolioManagerState, Session.GetSession()), code).Evaluate(new Dictionary<string, object> { { "Values", new object[] { key } }, { "Value", key } }));
            if (result.ResultType == Views.ResultKind.Error)
            {
                view = base.View;
                EntityValidator.ShowFailure(view.GetDialogService(), result.Error);
                return;
            }
            view = base.View;
            view.GetDialogService().ShowMessage(result.Value, "Info", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
        }
    }

    #endregion
}
