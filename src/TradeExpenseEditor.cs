/*
 * Base view model for editing a trade expense formula object, exposing save and cancel commands, a
 * list of formula objects and the currency list. Save validates the edited object against the
 * passed collection; with no errors it refreshes the session and then the view, otherwise it shows
 * the errors over the view's owner. The formula objects come from a query wrapped in a
 * DeferredValue, run through the session's transaction scope for the current domain catalog's
 * default position entry.
 */
using PortfolioManager.Collection.BindingList;
using GalaSoft.MvvmLight.CommandWpf;
using System.Collections.Generic;
using System.Windows.Input;
using PortfolioManager.DatabaseModel;
using FormulaObject = PortfolioManager.DatabaseModel.Formula.FormulaObject;
using PortfolioManager.Validation.Validator.DatabaseModel;
using PortfolioManager.Formula.Parameter;

public abstract class TradeExpenseEditor<TEntity> : PortfolioViewModelBase<TEntity>
    where TEntity : EditableEntityBase
{
    #region Field(s)

    private readonly DeferredValue<ObservableReadOnlyCollection<FormulaObject>> _formulaObjects;

    private readonly IEnumerable<TradeExpenseFormulaObject> _tradeExpenseFormulaObjects;

    private readonly TradeExpenseFormulaObject _tradeExpenseFormulaObject;

    #endregion Field(s)

    #region Constructor(s)

    /// <summary>
    /// Creates the editor and its save and cancel commands.
    /// </summary>
    /// <param name="entity">The edited entity.</param>
    /// <param name="session">The current user session.</param>
    /// <param name="dataSession">The data session the editor works on.</param>
    /// <param name="tradeExpenseFormulaObjects">All trade expense formulas, used for uniqueness checks.</param>
    /// <param name="tradeExpenseFormulaObject">The trade expense formula being edited.</param>
    protected TradeExpenseEditor(TEntity entity, UserSession session, IDataSession dataSession, IEnumerable<TradeExpenseFormulaObject> tradeExpenseFormulaObjects, TradeExpenseFormulaObject tradeExpenseFormulaObject)
        : base(entity, session, dataSession, false)
    {
        _tradeExpenseFormulaObjects = tradeExpenseFormulaObjects;
        _tradeExpenseFormulaObject = tradeExpenseFormulaObject;

        this.SaveCommand = new RelayCommand(() =>
        {
            // A new validator is built on every save and its Errors are read straight away.
            var formulaObjectValidator = new TradeExpenseFormulaObjectValidator(_tradeExpenseFormulaObjects, this.TradeExpenseFormulaObject);

            if (!formulaObjectValidator.Errors.HasErrors)
            {
                Session.GetSession().Refresh();
                // EditTradeGroupWindow's IView.Refresh closes the window, so for that view both a
                // successful save and a cancel end the edit.
                View.Refresh();
            }
            else
            {
                EntityValidator.ShowValidationErrors(View.GetOwner(), formulaObjectValidator.Errors);
            }
        });

        this.CancelCommand = new RelayCommand(() =>
        {
            // Cancel neither validates nor refreshes the session; it only refreshes the view.
            View.Refresh();
        });

        this._formulaObjects = new DeferredValue<ObservableReadOnlyCollection<FormulaObject>>(() =>
        {
            BaseDomainEntry scalarBaseDomainEntry = DomainCatalog.Current().GetDefaultPositionEntry();

            return Session.TransactionScopeContext().GetFormulasForGroup(scalarBaseDomainEntry);
        });
    }

    #endregion Constructor(s)

    #region Public Property/ies

    public abstract string Title { get; }

    public ICommand SaveCommand { get; }

    public ICommand CancelCommand { get; }

    public ObservableReadOnlyCollection<FormulaObject> FormulaObjects
    {
        get { return this._formulaObjects.Value; }
    }

    public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects
    {
        // Read from the session's tag data on each access; nothing is kept here.
        get { return Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection; }
    }

    public TradeExpenseFormulaObject TradeExpenseFormulaObject
    {
        get { return _tradeExpenseFormulaObject; }
    }

    #endregion  Public Property/ies
}
