using System.Windows.Input;

public abstract class AccountEditorViewModel<T0> : PortfolioViewModelBase<T0>
    where T0 : IAccountCommands
{
    private readonly ICommand saveCommand;
    private readonly ICommand cancelCommand;
    private readonly PortfolioManager.DatabaseModel.AccountObject accountObject;

    protected AccountEditorViewModel(T0 view, UserSession session, IDataSession dataSession, PortfolioManager.DatabaseModel.AccountObject accountObject)
        : base(view, session, dataSession, false)
    {
        this.accountObject = accountObject;

        saveCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(() =>
        {
            // Validates the account the editor was opened with.
            var validator = new PortfolioManager.Validation.Validator.DatabaseModel.AccountObjectValidator(AccountObject, true);

            if (!validator.Errors.HasErrors)
            {
                // Refresh and close happen only when validation reports no errors; otherwise the
                // editor stays open and shows the errors over its owner window.
                Session.GetSession().Refresh();
                View.Close();
                return;
            }

            // Errors are shown with the owner window as parent.
            EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors);
        }, false);

        cancelCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(() =>
        {
            // Cancel closes without validating or refreshing.
            View.Close();
        }, false);
    }

    public ICommand SaveCommand => saveCommand;

    public ICommand CancelCommand => cancelCommand;

    public PortfolioManager.DatabaseModel.AccountObject AccountObject => accountObject;
}
