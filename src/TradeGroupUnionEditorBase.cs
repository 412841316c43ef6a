using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// Base view model for editing a trade group union.
/// </summary>
/// <typeparam name="T">The type of the edited object.</typeparam>
public abstract class TradeGroupUnionEditorBase<T> : PortfolioViewModelBase<T> where T : IDatabaseObject
{
    private readonly ICommand _saveCommand;
    private readonly ICommand _cancelCommand;
    /// <summary>
    /// This is the object the save command validates, as it was passed in at construction.
    /// </summary>
    private readonly TradeGroupUnionObject _tradeGroupUnionObject;

    /// <summary>
    /// Gets the title.
    /// </summary>
    public abstract string Title { get; }

    /// <summary>
    /// Gets a value indicating whether the select status is visible.
    /// </summary>
    public abstract bool IsSelectStatusVisible { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="TradeGroupUnionEditorBase{T}"/> class.
    /// </summary>
    /// <param name="model">The model.</param>
    /// <param name="session">The user session.</param>
    /// <param name="dataSession">The data session.</param>
    /// <param name="tradeGroupUnionObject">The trade group union object.</param>
    protected TradeGroupUnionEditorBase(T model, UserSession session, IDataSession dataSession, TradeGroupUnionObject tradeGroupUnionObject)
        : base(model, session, dataSession, false)
    {
        _tradeGroupUnionObject = tradeGroupUnionObject;
        _saveCommand = new RelayCommand(() =>
        {
            // Validation runs against the same instance exposed through TradeGroupUnionObject.
            TradeGroupUnionObjectValidator validator = new TradeGroupUnionObjectValidator(TradeGroupUnionObject, true);
            if (!validator.Errors.HasErrors)
            {
                // Only when validation passes is the data session refreshed, and the view closes
                // after the refresh.
                Session.GetSession().Refresh();
                View.Close();
                return;
            }
            // On failure the view stays open and the errors are shown through the view's message
            // service.
            EntityValidator.ShowValidationErrors(View.GetMessageService(), validator.Errors);
        }, false);
        // Cancel closes the view without validating or refreshing anything.
        _cancelCommand = new RelayCommand(() => View.Close(), false);
    }

    /// <summary>
    /// Gets the save command.
    /// </summary>
    public ICommand SaveCommand
    {
        get { return _saveCommand; }
    }

    /// <summary>
    /// Gets the cancel command.
    /// </summary>
    public ICommand CancelCommand
    {
        get { return _cancelCommand; }
    }

    /// <summary>
    /// Gets the trade group union object.
    /// </summary>
    public TradeGroupUnionObject TradeGroupUnionObject
    {
        get { return _tradeGroupUnionObject; }
    }

    /// <summary>
    /// Gets the currency objects.
    /// </summary>
    public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects
    {
        // The currency list is read through the session on every access. The list is read-only, so
        // it cannot be changed through this view model.
        get { return Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection; }
    }

    /// <summary>
    /// Gets the trade group objects.
    /// </summary>
    public ReadOnlyCustomBindingList<TradeGroupObject> TradeGroupObjects
    {
        // The trade groups come through the session's trade model on each read, as a read-only
        // list.
        get { return Session.GetTaxLots().GetTradeGroupObjects().DatabaseModelObjectCollection; }
    }
}
