/*
 * Serves as the base for view models that edit a TradeGroupObject in a view. Save validates the
 * object; only when validation finds no errors does it refresh the data session and close the
 * view, and otherwise it shows the errors through the view's dialog service. Cancel closes the
 * view without validating or refreshing. Subclasses supply Title and IsSelectStatusVisible.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

public abstract class EditViewModelBase<TView> : PortfolioViewModelBase<TView> where TView : IComponentHost
{
    private readonly ICommand _saveCommand;
    private readonly ICommand _cancelCommand;
    private readonly TradeGroupObject _tradeGroupObject;

    protected EditViewModelBase(TView window, UserSession localization, IDataSession session, TradeGroupObject tradeGroupObject) : base(window, localization, session, false)
    {
        _tradeGroupObject = tradeGroupObject;

        _saveCommand = new RelayCommand(() =>
        {
            var validator = new TradeGroupObjectValidator(TradeGroupObject, true);
            if (!validator.Errors.HasErrors)
            {
                // The session is refreshed before the view closes, and this happens only on the
                // branch where validation passed.
                Session.GetSession().Refresh();
                View.Close();
            }
            else
                EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors);
        });
        _cancelCommand = new RelayCommand(() => { View.Close(); });
    }

    public ICommand SaveCommand => _saveCommand;
    public ICommand CancelCommand => _cancelCommand;

    public abstract string Title { get; }
    public abstract bool IsSelectStatusVisible { get; }
    public TradeGroupObject TradeGroupObject => _tradeGroupObject;
    /// <summary>
    /// The currency list is fetched from the session's tags each time this property is read.
    /// </summary>
    public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;
}
