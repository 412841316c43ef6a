/*
 * Base view model for editing a payout object through a host entity. The constructor stores the
 * payout, links its account through PayoutLinkHelper, starts the currency conversion description
 * at the "no" label and builds three commands. Save validates the payout first and refreshes the
 * session and then the view only when no errors were found. Cancel just refreshes the view, and
 * Compute copies the income's net amount into the payout.
 */
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Resources;
using PortfolioManager.Validation.Validator.DatabaseModel;
using System.ComponentModel;
using System.Windows.Input;

public abstract class PayoutViewModelBase<T> : PortfolioViewModelBase<T>, IPayoutEditor<T>, INotifyPropertyChanged where T : IPayoutEditorHost
{
    #region Constructor

    protected PayoutViewModelBase(T entity, UserSession userSession, IDataSession dataSession, PayoutObject payoutObject) : base(entity, userSession, dataSession, false)
    {
        PayoutObject = payoutObject;

        PayoutLinkHelper.LinkPayoutAccount<T>(this, GetPropertyChangedLinks());

        CurrencyConversionDescription = DatabaseModelResources.NoLabel;

        SaveCommand = new RelayCommand(() =>
        {
            PayoutObjectValidator validator = new PayoutObjectValidator(PayoutObject);
            // If there are errors, they are shown through the view's dialog service and the method
            // returns, so the session and view are not refreshed.
            if (validator.Errors.HasErrors == true)
            {
                EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors);
                return;
            }

            // The session is refreshed before the view, so the view redraws after the session
            // update.
            Session.GetSession().Refresh();
            View.Refresh();
        });

        CancelCommand = new RelayCommand(() => { View.Refresh(); });

        ComputeAmountCommand = new RelayCommand(ComputeAmount);
    }

    #endregion
    #region Public C# properties

    public abstract string Title { get; }

    public ReadOnlyCustomBindingList<AccountObject> AccountObjects
    {
        get { return Session.GetDividends().ActiveAccountObjects; }
    }

    public PayoutObject PayoutObject { get; }

    public string CurrencyConversionDescription
    {
        get { return _CurrencyConversionDescription; }
        set { SetProperty(ref _CurrencyConversionDescription, value, () => CurrencyConversionDescription); }
    }
    private string _CurrencyConversionDescription;

    public bool IsCurrencyConversionRateTextBoxEnabled
    {
        get { return _IsCurrencyConversionRateTextBoxEnabled; }
        set { SetProperty(ref _IsCurrencyConversionRateTextBoxEnabled, value, () => IsCurrencyConversionRateTextBoxEnabled); }
    }
    private bool _IsCurrencyConversionRateTextBoxEnabled;

    public PortfolioViewModelBase<T> This
    {
        get { return this; }
    }

    #endregion
    #region Commands

    public ICommand SaveCommand { get; }

    public ICommand CancelCommand { get; }

    public ICommand ComputeAmountCommand { get; }
    #endregion
    #region ComputeAmount()

    protected void ComputeAmount()
    {
        // This overwrites any amount typed in: for example, a net income of 125.50 sets Amount to
        // 125.50.
        PayoutObject.Amount = PayoutObject.IncomeBaseObject.NetIncomeAmount;
    }

    #endregion
}
