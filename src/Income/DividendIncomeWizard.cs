using DevExpress.Mvvm;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;
using System.ComponentModel;
using System.Windows.Input;

/// <summary>
/// Base for the ordinary dividend wizards, as IncomeWizardBase is for the Australian ones: it
/// validates page one, then creates or syncs the assigned income quantities on finish.
/// </summary>
public abstract class DividendIncomeWizard<T0>
    : PortfolioViewModelBase<T0>, IIncomeWindow<T0> where T0 : IOrdinalProvider
{
    #region Fields

    private readonly DividendObject dividendObject;
    private PageOneModel<T0> incomeWindowPageOneModel;
    private PageTwoModel<T0> incomeWindowPageTwoModel;
    private readonly ICommand wizardNextCommand;
    private readonly ICommand wizardFinishCommand;
    private readonly ICommand wizardCancelCommand;
    private readonly ICommand calculateQuantityCommand;
    private readonly ICommand autoAssignCommand;

    #endregion 

    #region Constructor

    protected DividendIncomeWizard(T0 view, UserSession userSession, 
        IDataSession dataSession, DividendObject dividendObject) : base(view, userSession, dataSession, false)
    {
        this.dividendObject = dividendObject;
        this.incomeWindowPageOneModel = new PageOneModel<T0>(this);
        // Page two works on the dividend's own assigned quantity and open trade collections. It is
        // built here so that page one can fill it before it is shown.
        this.incomeWindowPageTwoModel = new PageTwoModel<T0>(this,
            this.DividendObject.AssignedIncomeQuantityObjects,
            this.DividendObject.OpenShareTradeObjects);
        // The ticker may be null on a new dividend, and then no market is preselected.
        this.incomeWindowPageOneModel.SelectedMarketObject = this.DividendObject.StockTickerObject?.MarketObject;
        this.wizardNextCommand = new RelayCommand<CancelEventArgs>(this.OnWizardNextCommand);
        this.wizardFinishCommand = new RelayCommand<CancelEventArgs>(this.OnWizardFinishCommand);
        this.wizardCancelCommand = new RelayCommand(this.OnWizardCancelCommand);
        this.calculateQuantityCommand = new RelayCommand(this.OnCalculateQuantityCommand);
        this.autoAssignCommand = new RelayCommand(this.OnAutoAssignCommand);
    }

    #endregion
    
    #region Properties

    public abstract string Title { get; }

    public DividendObject DividendObject => this.dividendObject;

    public IncomeBaseObject IncomeBaseObject => this.DividendObject;

    public PageOneModel<T0> IncomeWindowPageOneModel
    {
        get => this.incomeWindowPageOneModel;
        set => this.SetProperty(ref this.incomeWindowPageOneModel, value,
            () => this.IncomeWindowPageOneModel);
    }

    public PageTwoModel<T0> IncomeWindowPageTwoModel
    {
        get => this.incomeWindowPageTwoModel;
        set => this.SetProperty(ref this.incomeWindowPageTwoModel, value,
            () => this.IncomeWindowPageTwoModel);
    }

    public PortfolioViewModelBase<T0> This => this;

    public ICommand WizardNextCommand => this.wizardNextCommand;

    public ICommand WizardFinishCommand => this.wizardFinishCommand;

    public ICommand WizardCancelCommand => this.wizardCancelCommand;

    public ICommand CalculateQuantityCommand => this.calculateQuantityCommand;

    public ICommand AutoAssignCommand => this.autoAssignCommand;

    #endregion
    
    #region Methods

    private void OnWizardNextCommand(CancelEventArgs arg)
    {
        // Page one is validated only while the view's ordinal is zero. On any other page, Next
        // passes through with no checks.
        if (this.View.GetOrdinal() == 0) this.ValidatePageOne(arg);
    }

    private void ValidatePageOne(CancelEventArgs arg)
    {
        var modelValidator = new DividendObjectValidator(this.DividendObject);

        if (modelValidator.Errors.HasErrors)
        {
            // Setting Cancel makes the caller stop the page change, so the user stays on the page
            // and can fix the errors.
            EntityValidator.ShowValidationErrors(this.View.GetDialogService(), modelValidator.Errors);
            arg.Cancel = true;
        }
        else
        {
            // Page two takes the ex-income date and ticker only after page one passes, so it never
            // filters on values that failed validation.
            this.IncomeWindowPageTwoModel.ExIncomeDate = this.DividendObject.ExIncomeDate;
            this.IncomeWindowPageTwoModel.SelectedStockTickerObject = this.DividendObject.StockTickerObject;
        }
    }

    private void OnWizardFinishCommand(CancelEventArgs arg)
    {
        // Finish checks the dividend together with the cached page-two quantities, because errors
        // can lie in either.
        var modelValidator = new DividendObjectValidator(
            this.DividendObject,
            this.IncomeWindowPageTwoModel.AssignedIncomeQuantityModelsCache.Values);

        // On errors nothing is saved and the view is not refreshed, so the wizard stays open.
        if (modelValidator.Errors.HasErrors)
        {
            EntityValidator.ShowValidationErrors(this.View.GetDialogService(), modelValidator.Errors);
        }
        else
        {
            // A dividend that is not yet stored gets new quantities. A stored one has its existing
            // quantities synced with the cache.
            if (this.Session.GetSession().CreateUnitOfWork().IsNewObject(this.DividendObject))
            {
                IncomeCollection<DividendObject, DividendObject>
                    .CreateAssignedQuantities(this.Session.GetSession().CreateUnitOfWork(), 
                    this.DividendObject, this.IncomeWindowPageTwoModel.AssignedIncomeQuantityModelsCache.Values);
            }
            else
            {
                IncomeCollection<DividendObject, DividendObject>
                    .SyncAssignedQuantities(this.Session.GetSession().CreateUnitOfWork(), 
                    this.DividendObject, this.IncomeWindowPageTwoModel.AssignedIncomeQuantityModelsCache.Values);
            }

            // The session is refreshed before the view so that the view reads the saved
            // quantities.
            this.Session.GetSession().Refresh();

            this.View.Refresh();
        }
    }

    private void OnWizardCancelCommand()
    {
        // Cancel only refreshes the view. Nothing is written.
        this.View.Refresh();
    }

    private void OnCalculateQuantityCommand()
    {
        IncomeWindowHelper.UpdateIncomeQuantity<T0>(this);
    }

    private void OnAutoAssignCommand()
    {
        IncomeWindowHelper.AllocateQuantities<T0>(this);
    }

    #endregion
}
