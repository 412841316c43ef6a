/*
 * View model for a parameter editor dialog with OK and Cancel commands. OK chooses one callback on
 * the view from ParameterType and passes it the portfolio state and the parameter collection given
 * at construction, then refreshes the view. Cancel only refreshes the view.
 */
using PortfolioManager.DatabaseModel.Formula;
using Views;

public sealed class ParameterEditorViewModel : PortfolioViewModelBase<IParameterObserver>
{
    /// <summary>
    /// Collection given at construction. Its session goes to the base constructor, and the
    /// collection itself goes to whichever OK callback runs.
    /// </summary>
    private readonly IObjectCollection<ParameterBaseObject> _oldParameterObjectHost;
    /// <summary>
    /// Set this before OK runs, since its value alone picks the view callback.
    /// </summary>
    private ParameterDataType _parameterType;
    private readonly System.Windows.Input.ICommand _okCommand;
    private readonly System.Windows.Input.ICommand _cancelCommand;

    public ParameterEditorViewModel(IParameterObserver view, UserSession session, IObjectCollection<ParameterBaseObject> databaseHost)
        : base(view, session, databaseHost.GetSession(), false)
    {
        _oldParameterObjectHost = databaseHost;

        _okCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(ExecuteOkCommand);
        // Cancel calls no callback, only the view's Refresh.
        _cancelCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(() => View.Refresh());
    }

    public ParameterDataType ParameterType
    {
        get { return _parameterType; }
        set { _parameterType = value; }
    }

    public System.Windows.Input.ICommand OkCommand => _okCommand;

    public System.Windows.Input.ICommand CancelCommand => _cancelCommand;

    private void ExecuteOkCommand()
    {
        // Each data type maps to exactly one view callback. For example, Decimal calls
        // OnParametersSaved and Bool calls OnParametersRemoved. A new ParameterDataType member
        // needs a case here, or OK throws.
        switch (ParameterType)
        {
            case ParameterDataType.Double:
                View.OnParametersDeleted(PortfolioManagerState, _oldParameterObjectHost);
                break;
            case ParameterDataType.Decimal:
                View.OnParametersSaved(PortfolioManagerState, _oldParameterObjectHost);
                break;
            case ParameterDataType.Integer:
                View.OnParametersLoaded(PortfolioManagerState, _oldParameterObjectHost);
                break;
            case ParameterDataType.String:
                View.OnParametersValidated(PortfolioManagerState, _oldParameterObjectHost);
                break;
            case ParameterDataType.DateTime:
                View.OnParameterWindowGRequested(PortfolioManagerState, _oldParameterObjectHost);
                break;
            case ParameterDataType.Bool:
                View.OnParametersRemoved(PortfolioManagerState, _oldParameterObjectHost);
                break;
            case ParameterDataType.Account:
                View.OnParametersInserted(PortfolioManagerState, _oldParameterObjectHost);
                break;
            case ParameterDataType.WatchList:
                View.OnParametersImported(PortfolioManagerState, _oldParameterObjectHost);
                break;
            case ParameterDataType.TradeGroup:
                View.OnParametersCleared(PortfolioManagerState, _oldParameterObjectHost);
                break;
            case ParameterDataType.TradeGroups:
                View.OnParametersCopied(PortfolioManagerState, _oldParameterObjectHost);
                break;
            case ParameterDataType.TradeGroupUnion:
                View.OnParametersMoved(PortfolioManagerState, _oldParameterObjectHost);
                break;
            case ParameterDataType.TradeGroupUnions:
                View.OnTradeGroupUnionsRequested(PortfolioManagerState, _oldParameterObjectHost);
                break;
            case ParameterDataType.Currency:
                View.OnParametersUpdated(PortfolioManagerState, _oldParameterObjectHost);
                break;
            case ParameterDataType.Ticker:
                View.OnParametersRefreshed(PortfolioManagerState, _oldParameterObjectHost);
                break;
            default:
                // This throws before View.Refresh, so the view is not refreshed for a type without
                // a case.
                throw new InvalidEnumException(ParameterType, $"The {nameof(ParameterType)} {ParameterType} has not been implemented.");
        }

        // Reached only after a matching callback has returned.
        View.Refresh();
    }
}
