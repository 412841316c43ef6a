using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// Base for the brokerage formula editors: validates the edited formula before saving, and gives
/// the formula's trade expense formulas, in display order, as its context.
/// </summary>
public abstract class EditorBase<TView> : PortfolioViewModelBase<TView> where TView : EditorContext
{
    private readonly ICommand saveCommand;
    private readonly ICommand cancelCommand;
    private readonly BrokerageFormulaObject brokerageFormulaObject;
    private readonly DeferredValue<TradeExpenseByBrokerage> context;

    public abstract string Title { get; }

    protected EditorBase(TView view, UserSession session, IDataSession dataSession, BrokerageFormulaObject brokerageFormulaObject)
        : base(view, session, dataSession, false)
    {
        this.brokerageFormulaObject = brokerageFormulaObject;
        context = new DeferredValue<TradeExpenseByBrokerage>(() => new TradeExpenseByBrokerage(dataSession, false, brokerageFormulaObject));
        saveCommand = new RelayCommand(() =>
        {
            var validator = new BrokerageFormulaObjectValidator(BrokerageFormulaObject, true);
            if (validator.Errors.HasErrors)
            {
                EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors);
            }
            else
            {
                Session.GetSession().Refresh();
                View.Close();
            }
        }, false);
        cancelCommand = new RelayCommand(() => View.Close(), false);
    }

    public ICommand SaveCommand => saveCommand;

    public ICommand CancelCommand => cancelCommand;

    public BrokerageFormulaObject BrokerageFormulaObject => brokerageFormulaObject;

    public TradeExpenseByBrokerage GetContext()
    {
        return context.Value;
    }
}
