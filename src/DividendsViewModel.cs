/*
 * Backs a dividends screen, exposing each user action as a RelayCommand that the constructor
 * builds once. Most commands first check the current selection through EntityValidator and the
 * view's dialog service, then call the view, the session's income options or an income helper, and
 * often finish with a session refresh. The selection list is created here but filled from outside
 * through SelectedDividendObjects, and the single-item actions read its first entry through
 * SelectedDividendObject.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Collection.BindingList;
using GalaSoft.MvvmLight.CommandWpf;

/// <summary>
/// Dividends view model
/// </summary>
public sealed class DividendsViewModel : PortfolioViewModelBase<IDividendObserver>, IEditorHost<IDividendObserver>
{
  /// <summary>
  /// The list that SelectedDividendObjects returns. No code in this class adds to it, so it only
  /// ever holds what callers put in through that property.
  /// </summary>
  private readonly IList<DividendObject> _dividends;
  private readonly ICommand _newCommand;
  private readonly ICommand _deleteCommand;
  private readonly ICommand _editCommand;
  private readonly ICommand _newPayoutCommand;
  private readonly ICommand _newReinvestmentCommand;
  private readonly ICommand _distributionsCommand;
  private readonly ICommand _generatePayoutsCommand;
  private readonly ICommand _closeCommand;

  /// <summary>
  /// Constructor of DividendsViewModel
  /// </summary>
  /// <param name="view">The view</param>
  /// <param name="session">The session.</param>
  public DividendsViewModel(IDividendObserver view, UserSession session) :
    base(view, session, false, true)
  {
    _dividends = new ResultList<DividendObject>();

    _newCommand = new RelayCommand(AddNewDividend);

    _deleteCommand = new RelayCommand(() =>
    {
      // The && means the confirmation prompt appears only after the has-items check passes.
      if (EntityValidator.ValidateHasItems(View.GetDialogService(), SelectedDividendObjects) &&
          EntityValidator.ConfirmItemCount(View.GetDialogService(), SelectedDividendObjects))
      {
        DividendMapper.CreateDividendRequest(Session.UserObject, Session.GetOptions().Incomes());
        Session.GetOptions().Incomes().Add(EnumerableExtensions.ToBufferedList(SelectedDividendObjects));
        // Refreshing the session afterwards lets bound collections, such as DividendObjects, show
        // the change.
        Session.GetSession().Refresh();
      }
    });

    _editCommand = new RelayCommand(EditDividend);

    _newPayoutCommand = new RelayCommand(CreateNewDividendPayout);

    _newReinvestmentCommand = new RelayCommand(CreateNewReinvestment);

    _distributionsCommand = new RelayCommand(() =>
    {
      // Everything in this block goes through SelectedDividendObject, the first selected item, so
      // this check runs first.
      if (EntityValidator.ValidateSingleItem(View.GetDialogService(), SelectedDividendObjects))
      {
        View.OnDividendIdsRemoved(PortfolioManagerState, SelectedDividendObject.TypeSafeDividendObjectID);
        // Each collection reload comes just before its matching change notification, so the
        // notification is raised after that collection has been reloaded.
        SelectedDividendObject.PayoutObjects.Reload();
        SelectedDividendObject.OnIsPayedOutChanged();
        SelectedDividendObject.OpenShareTradeObjects.Reload();
        SelectedDividendObject.OnIsReinvestedChanged();
      }
    });

    _generatePayoutsCommand = new RelayCommand(() =>
    {
      AccountObject cashAccountObject;
      // Thanks to the &&, the account prompt runs only when something is selected, and
      // cashAccountObject is used only when TryGetAccount returns true.
      if (EntityValidator.ValidateHasItems(View.GetDialogService(), SelectedDividendObjects) &&
          View.TryGetAccount(PortfolioManagerState, Session.GetSession(), out cashAccountObject))
      {
        IncomePayoutCollection.GeneratePayouts(Session, cashAccountObject, SelectedDividendObjects);

        // Every selected dividend raises its own change notification, not just the first one.
        foreach (var dividend in SelectedDividendObjects)
        {
          dividend.OnIsPayedOutChanged();
        }
      }
    });

    _closeCommand = new RelayCommand(CloseView);
  }

  /// <summary>
  /// Gets the dividend objects
  /// </summary>
  public ReadOnlyCustomBindingList<DividendObject> DividendObjects
  {
    // Read from the session options on every get; nothing is cached here.
    get { return Session.GetOptions().Incomes().DatabaseModelObjectCollection; }
  }

  /// <summary>
  /// Gets the first selected dividend object
  /// </summary>
  public DividendObject SelectedDividendObject
  {
    // FirstOrDefault returns null when nothing is selected, so callers check the selection before
    // using this.
    get { return SelectedDividendObjects.FirstOrDefault(); }
  }

  /// <summary>
  /// Gets the selected dividend objects
  /// </summary>
  public IList<DividendObject> SelectedDividendObjects
  {
    get { return _dividends; }
  }

  /// <summary>
  /// Gets this view model
  /// </summary>
  public PortfolioViewModelBase<IDividendObserver> This
  {
    // Returns the same instance, typed as the base class.
    get { return this; }
  }

  public ICommand NewCommand
  {
    get { return _newCommand; }
  }

  public ICommand DeleteCommand
  {
    get { return _deleteCommand; }
  }

  public ICommand EditCommand
  {
    get { return _editCommand; }
  }

  public ICommand NewPayoutCommand
  {
    get { return _newPayoutCommand; }
  }

  public ICommand NewReinvestmentCommand
  {
    get { return _newReinvestmentCommand; }
  }

  public ICommand DistributionsCommand
  {
    get { return _distributionsCommand; }
  }

  public ICommand GeneratePayoutsCommand
  {
    get { return _generatePayoutsCommand; }
  }

  public ICommand CloseCommand
  {
    get { return _closeCommand; }
  }

  private void AddNewDividend()
  {
    // A new income store comes from the session options and goes to the view, and the session is
    // refreshed once the view call returns.
    var dividends = Session.GetOptions().CreateIncomeStore();
    View.OnDividendsAdded(PortfolioManagerState, dividends);
    Session.GetSession().Refresh();
  }

  private void EditDividend()
  {
    if (EntityValidator.ValidateSingleItem(View.GetDialogService(), SelectedDividendObjects))
    {
      // The lookup is based on the first selected item, and the session is refreshed after the
      // view call.
      var dividend = Session.GetOptions().GetIncomeLookup(SelectedDividendObject);
      View.OnDividendsRemoved(PortfolioManagerState, dividend);
      Session.GetSession().Refresh();
    }
  }

  private void CreateNewDividendPayout()
  {
    if (EntityValidator.ValidateSingleItem(View.GetDialogService(), SelectedDividendObjects))
    {
      // Passes this view model as the host for the payouts view of the selected dividend.
      IncomeViewExtensions.ShowPayouts<IDividendObserver>(this, SelectedDividendObject);
    }
  }

  private void CreateNewReinvestment()
  {
    if (EntityValidator.ValidateSingleItem(View.GetDialogService(), SelectedDividendObjects))
    {
      // Passes this view model as the host for the open-trades view of the selected dividend.
      IncomeViewExtensions.ShowOpenTrades<IDividendObserver>(this, SelectedDividendObject);
    }
  }

  private void CloseView()
  {
    // The view's Refresh closes its window.
    View.Refresh();
  }
}
