/*
 * Drives a two-page wizard that records a trust distribution and how its income quantity is
 * assigned to open share trades. Page one's model gets the distribution's market, and page two's
 * model is built from its assigned quantities and open trades. Next on the first page validates
 * the distribution and copies its ex-income date and ticker into page two. Finish validates again
 * together with page two's cached quantity models, then creates or syncs the stored assignments
 * and refreshes the session and the view. Quantity calculation and automatic allocation are handed
 * to IncomeWindowHelper along with this view model.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

public abstract class IncomeWindowViewModel<T> : PortfolioViewModelBase<T>, IIncomeWindow<T> //
    where T : ISortOrderProvider
{
    private readonly TrustDistributionObject trustDistributionObject;
    private PageOneModel<T> incomeWindowPageOneModel;
    private PageTwoModel<T> incomeWindowPageTwoModel;

    public abstract string Title { get; }

    protected IncomeWindowViewModel(//
        T view,
        UserSession userSession,
        IDataSession dataSession,
        TrustDistributionObject trustDistributionObject) //
        : base(view, userSession, dataSession, false)
    {
        this.trustDistributionObject = trustDistributionObject;
        this.incomeWindowPageOneModel = new PageOneModel<T>(this);
        // trustDistributionObject must not be null, since its members are read here.
        this.incomeWindowPageTwoModel = new PageTwoModel<T>(this, trustDistributionObject.AssignedIncomeQuantityObjects, trustDistributionObject.OpenShareTradeObjects);
        // With no ticker, the ?. operator leaves the selected market null.
        this.incomeWindowPageOneModel.SelectedMarketObject = trustDistributionObject.StockTickerObject?.MarketObject;

        this.WizardNextCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand<System.ComponentModel.CancelEventArgs>(OnWizardNextCommand);
        this.WizardFinishCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand<System.ComponentModel.CancelEventArgs>(OnWizardFinishCommand);
        this.WizardCancelCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(OnWizardCancelCommand);
        this.CalculateQuantityCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(this.OnCalculateQuantityCommand);
        this.AutoAssignCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(this.OnAutoAssignCommand);
    }

    public TrustDistributionObject TrustDistributionObject => this.trustDistributionObject;

    /// <summary>
    /// Exposes the same distribution through its IncomeBaseObject type.
    /// </summary>
    public IncomeBaseObject IncomeBaseObject => this.TrustDistributionObject;

    public PageOneModel<T> IncomeWindowPageOneModel
    {
        get => this.incomeWindowPageOneModel;
        set => this.SetProperty(ref this.incomeWindowPageOneModel, value, () => this.IncomeWindowPageOneModel);
    }

    public PageTwoModel<T> IncomeWindowPageTwoModel
    {
        get => this.incomeWindowPageTwoModel;
        set => this.SetProperty(ref this.incomeWindowPageTwoModel, value, () => this.IncomeWindowPageTwoModel);
    }

    public PortfolioViewModelBase<T> This => this;

    #region Commands

    public System.Windows.Input.ICommand WizardNextCommand { get; }

    public System.Windows.Input.ICommand WizardFinishCommand { get; }

    public System.Windows.Input.ICommand WizardCancelCommand { get; }

    public System.Windows.Input.ICommand CalculateQuantityCommand { get; }

    public System.Windows.Input.ICommand AutoAssignCommand { get; }

    #endregion Commands

    #region Commands Implementation

    private void OnWizardNextCommand(System.ComponentModel.CancelEventArgs args)
    {
        // Only index 0 is validated; for any other index, args is left as it is.
        if (this.View.GetSortIndex() == 0)
        {
            OnWizardNextPageOneCommand(args);
        }
    }

    private void OnWizardNextPageOneCommand(System.ComponentModel.CancelEventArgs args)
    {
        var validator = new TrustDistributionObjectValidator(this.trustDistributionObject);
        if (!validator.Errors.HasErrors)
        {
            // Page two receives the date and ticker only after validation passes, so it gets them
            // only from a first page that passed.
            this.IncomeWindowPageTwoModel.ExIncomeDate = this.trustDistributionObject.ExIncomeDate;
            this.IncomeWindowPageTwoModel.SelectedStockTickerObject = this.trustDistributionObject.StockTickerObject;
            return;
        }

        EntityValidator.ShowValidationErrors(this.View.GetDialogService(), validator.Errors);
        // Setting Cancel reports the failed validation back to whatever raised the command.
        args.Cancel = true;
    }

    private void OnWizardFinishCommand(System.ComponentModel.CancelEventArgs args)
    {
        // This validator also receives the cached page-two models, which are the same values
        // stored below.
        var validator = new TrustDistributionObjectValidator(this.trustDistributionObject, this.incomeWindowPageTwoModel.AssignedIncomeQuantityModelsCache.Values);
        if (!validator.Errors.HasErrors)
        {
            // A distribution not yet stored gets its assigned quantities created; an existing one
            // has them synced with the cached models.
            if (this.Session.GetSession().CreateUnitOfWork().IsNewObject(this.trustDistributionObject))
            {
                IncomeCollection<TrustDistributionObject, TrustDistributionObject>.CreateAssignedQuantities(this.Session.GetSession().CreateUnitOfWork(), this.trustDistributionObject, this.incomeWindowPageTwoModel.AssignedIncomeQuantityModelsCache.Values);
            }
            else
            {
                IncomeCollection<TrustDistributionObject, TrustDistributionObject>.SyncAssignedQuantities(this.Session.GetSession().CreateUnitOfWork(), this.trustDistributionObject, this.incomeWindowPageTwoModel.AssignedIncomeQuantityModelsCache.Values);
            }

            this.Session.GetSession().Refresh();
            View.Refresh();
            return;
        }

        // On failure the errors are shown and args is not changed, unlike the Next path.
        EntityValidator.ShowValidationErrors(this.View.GetDialogService(), validator.Errors);
    }

    private void OnWizardCancelCommand()
    {
        this.View.Refresh();
    }

    private void OnCalculateQuantityCommand()
    {
        IncomeWindowHelper.UpdateIncomeQuantity(this);
    }

    private void OnAutoAssignCommand()
    {
        IncomeWindowHelper.AllocateQuantities(this);
    }

    #endregion Commands Implementation
}
