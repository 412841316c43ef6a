using System.Windows.Input;

using GalaSoft.MvvmLight.CommandWpf;

using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// Base view model for editing an <see cref="PortfolioManager.DatabaseModel.AccountTransactionObject"/> together with its currency conversion rate.
/// </summary>
public abstract class TransactionEditViewModel<T0> : PortfolioViewModelBase<T0> where T0 : ILoadable
{
   private readonly ICommand saveCommand;

   private readonly ICommand cancelCommand;

   private readonly AccountTransactionObject accountTransactionObject;

   /// <summary>
   /// Returns the title of the dialog.
   /// </summary>
   public abstract string Title { get; }

   /// <summary>
   /// Initializes a new instance of the <see cref="TransactionEditViewModel{T0}" /> class.
   /// </summary>
   /// <param name="view"></param>
   /// <param name="session"></param>
   /// <param name="dataSession"></param>
   /// <param name="accountTransactionObject"></param>
   protected TransactionEditViewModel(T0 view, UserSession session, IDataSession dataSession,
      AccountTransactionObject accountTransactionObject)
         : base(view, session, dataSession, false)
   {
      this.accountTransactionObject = accountTransactionObject;
      saveCommand = new RelayCommand(delegate
      {
         CurrencyConversionRateObjectValidator validator = new CurrencyConversionRateObjectValidator(AccountTransactionObject.CurrencyConversionRateObject);
         AccountTransactionObjectValidator validator2 = new AccountTransactionObjectValidator(AccountTransactionObject);
         Errors errors = Errors.Merge(validator.Errors, validator2.Errors);
         if (errors.HasErrors)
         {
            EntityValidator.ShowValidationErrors(View.GetOwnerWindow(), errors);
         }
         else
         {
            Session.GetSession().Refresh();
            View.Close();
         }
      }, false);
      cancelCommand = new RelayCommand(delegate
      {
         View.Close();
      }, false);
      LinkPropertyChanges();
   }

   /// <summary>
   /// Gets the <see cref="ICommand"/>, that saves the changes.
   /// </summary>
   public ICommand SaveCommand { get { return saveCommand; } }

   /// <summary>
   /// Gets the <see cref="ICommand"/>, that cancels the changes.
   /// </summary>
   public ICommand CancelCommand { get { return cancelCommand; } }

   /// <summary>
   /// Gets a value indicating whether the currencies in <see cref="AccountTransactionObject.CurrencyConversionRateObject"/> are different.
   /// </summary>
   public bool IsCurrencyDifferent { get { return AccountTransactionObject.CurrencyConversionRateObject.SourceCurrencyObject != AccountTransactionObject.CurrencyConversionRateObject.TargetCurrencyObject; } }

   /// <summary>
   /// Returns the list of <see cref="CurrencyObject"/>.
   /// </summary>
   public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects { get { return Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection; } }

   /// <summary>
   /// Gets the <see cref="PortfolioManager.DatabaseModel.AccountTransactionObject"/>.
   /// </summary>
   /// <value>The <see cref="PortfolioManager.DatabaseModel.AccountTransactionObject"/>.</value>
   public AccountTransactionObject AccountTransactionObject { get { return accountTransactionObject; } }

   private void LinkPropertyChanges()
   {
      GetPropertyChangedLinks().SubscribeLazy(this, (TransactionEditViewModel<T0> m) => m.AccountTransactionObject.CurrencyConversionRateObject.SourceCurrencyObject, () => IsCurrencyDifferent);
   }
}
