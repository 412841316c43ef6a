/*
 * Backs a dialog for importing tickers from a data directory. It owns a fresh input model, exposes
 * the market catalog to choose from, and offers OK and Cancel commands that close the view.
 * Callers read CancelClicked after the view closes to learn whether the user confirmed valid
 * input.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.Ticker;
using PortfolioManager.Validation.Validator.Presenter.Ticker;

public sealed class ImportMetastockViewModel : PortfolioViewModelBase<ImportTickersFromMetastockDataDirectory>
{
    private readonly ImportTickersFromMetastockDataDirectoryModel _model;
    private bool _cancelClicked;
    
    private readonly ICommand _okCommand;
    private readonly ICommand _cancelCommand;
    
    public ImportMetastockViewModel(ImportTickersFromMetastockDataDirectory view, UserSession session, IDataSession dataSession) : base(view, session, dataSession, false)
    {
        _model = new ImportTickersFromMetastockDataDirectoryModel();
        Model.SelectedMarketObject = Session.UserObject.DefaultOrdinaryMarketObject;
        // Starts as true so that closing the window any way other than a successful OK counts as
        // cancelled.
        CancelClicked = true;


        _okCommand = new RelayCommand(()=>
                                      {
                                          ImportTickersFromMetastockDataDirectoryModelValidator errors = new ImportTickersFromMetastockDataDirectoryModelValidator(Model);
                                          // Validation runs on each OK; only an error-free model
                                          // clears CancelClicked and closes the view, while errors
                                          // are shown over the owner window and the dialog stays
                                          // open.
                                          if (!errors.Errors.HasErrors)
                                          {
                                              CancelClicked = false;
                                              View.Close();
                                          }
                                          else
                                          {
                                              EntityValidator.ShowValidationErrors(View.GetOwnerWindow(), errors.Errors);
                                          }
                                          
                                      });
        // Cancel closes the view without touching CancelClicked, which stays true.
        _cancelCommand = new RelayCommand(() =>
                                          {
                                              View.Close();
                                          });

    }

    public ImportTickersFromMetastockDataDirectoryModel Model => _model;

    /// <summary>
    /// Queries the session's market catalog on every read.
    /// </summary>
    public ReadOnlyCustomBindingList<MarketObject> MarketObjects => Session.GetMarketCatalog().GetAllMarkets().DatabaseModelObjectCollection;

    public bool CancelClicked
    {
        get => _cancelClicked;
        private set => _cancelClicked = value;
    }

    public ICommand OkCommand => _okCommand;

    public ICommand CancelCommand => _cancelCommand;
}
