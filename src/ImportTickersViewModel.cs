/*
 * Drives the dialog for importing tickers from a data directory. It holds the import model,
 * preselects the user's default ordinary market, and exposes OK and Cancel commands. CancelClicked
 * starts true and becomes false only when OK is pressed with a model that passes validation, so
 * after the dialog closes it shows whether valid settings were confirmed.
 */
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.WatchList;
using PortfolioManager.Validation.Validator.Presenter.WatchList;
using System.Windows.Input;

public sealed class ImportTickersViewModel : PortfolioViewModelBase<IImportTickersFromMetastockDataDirectoryDialogView>
{
    private readonly ImportTickersFromMetastockDataDirectoryModel _ImportTickersFromMetastockDataDirectoryModel;
    private bool _CancelClicked;
    private readonly ICommand _OkCommand;
    private readonly ICommand _CancelCommand;

    public ImportTickersViewModel(IImportTickersFromMetastockDataDirectoryDialogView view, UserSession session, IDataSession dataSession) : base(view,session,dataSession,false)
    {
        _ImportTickersFromMetastockDataDirectoryModel = new ImportTickersFromMetastockDataDirectoryModel();

        // Takes the market from the session user's default ordinary market.
        Model.SelectedMarketObject = Session.UserObject.DefaultOrdinaryMarketObject;
        // Starts true, so closing the dialog by Cancel or in any way other than a valid OK reads
        // as cancelled.
        CancelClicked = true;
        _OkCommand = new RelayCommand(OnOkClicked);
        // Closes the dialog without touching CancelClicked, which is still true.
        _CancelCommand  = new RelayCommand(delegate {
            View.CloseDialog();
        });
    }
    
    public ImportTickersFromMetastockDataDirectoryModel Model
    {
        get
        {
            return _ImportTickersFromMetastockDataDirectoryModel;
        }
    }

    public ReadOnlyCustomBindingList<MarketObject> MarketObjects
    {
        get
        {
            // Fetched from the session's market catalog on every read rather than stored.
            return Session.GetMarketCatalog().GetAllMarkets().DatabaseModelObjectCollection;
        }
    }

    public bool CancelClicked
    {
        get
        {
            return _CancelClicked;
        }
        private set
        {
            _CancelClicked = value;
        }
    }

    public ICommand OkCommand
    {
        get
        {
            return _OkCommand;
        }
    }

    public ICommand CancelCommand
    {
        get
        {
            return _CancelCommand;
        }
    }

    private void OnOkClicked()
    {
        // Validation runs on the current model each time OK is pressed.
        ImportTickersFromMetastockDataDirectoryModelValidator validator = new ImportTickersFromMetastockDataDirectoryModelValidator(Model);
        
        if(validator.Errors.HasErrors == false)
        {
            CancelClicked = false;
            View.CloseDialog();
        }
        else
        {
            // When there are errors the dialog stays open and CancelClicked keeps its value.
            EntityValidator.ShowValidationErrors(View.GetWindow(),validator.Errors);
        }
    }
}
