/*
 * Presents the active data feeds held by the session's active data feed controller, with a
 * selected feed and five relay commands. Unlike the other presenters here, it does no session
 * refresh: removal and reordering call controller methods directly, and the collection exposed for
 * binding comes from the controller. The delete, edit and both priority commands first validate
 * SelectedActiveDataFeed through EntityValidator with the view's dialog service, and delete also
 * asks for confirmation. The new and edit commands hand the controller to view callbacks.
 */
using System.Windows.Input;
using PortfolioManager.Controller;
using GalaSoft.MvvmLight.CommandWpf;

namespace PortfolioManager.Presenter.DataFeed
{
    public class DataFeedsPresenter : PortfolioViewModelBase<IDataFeedObserver>
    {
        /// <summary>
        /// Backing field for the selection, null until the view sets it; the edit, delete and both
        /// priority commands read it.
        /// </summary>
        private ActiveDataFeed _SelectedActiveDataFeed;
        private readonly ICommand _NewDataFeedCommand;
        private readonly ICommand _EditDataFeedCommand;
        private readonly ICommand _DeleteDataFeedCommand;
        private readonly ICommand _IncreaseDataFeedPriorityCommand;
        private readonly ICommand _DecreaseDataFeedPriorityCommand;

        public DataFeedsPresenter(IDataFeedObserver view, UserSession portfolioManagerState)
            : base(view, portfolioManagerState, false, false)
        {
            _NewDataFeedCommand = new RelayCommand(() =>
                 {
                     // No selection is read here, so the view receives only the state and the
                     // controller.
                     View.OnFeedAdded(PortfolioManagerState, Session.GetActiveDataFeedController());
                 });

            _EditDataFeedCommand = new RelayCommand(EditDataFeedDialog);

            _DeleteDataFeedCommand = new RelayCommand(() =>
                {
                    if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedActiveDataFeed) && EntityValidator.ConfirmAction(View.GetDialogService()))
                    {
                        // The controller performs the removal, which is skipped when validation
                        // fails or the confirmation is declined.
                        Session.GetActiveDataFeedController().RemoveDataFeed(SelectedActiveDataFeed);
                    }
                });

            _IncreaseDataFeedPriorityCommand = new RelayCommand(() =>
                {
                    if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedActiveDataFeed))
                    {
                        // Priority changes are passed to MoveUp; the decrease command mirrors this
                        // with MoveDown, and both need a valid selection.
                        Session.GetActiveDataFeedController().MoveUp(SelectedActiveDataFeed);
                    }
                });

            _DecreaseDataFeedPriorityCommand = new RelayCommand(() =>
                {
                    if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedActiveDataFeed))
                    {
                        Session.GetActiveDataFeedController().MoveDown(SelectedActiveDataFeed);
                    }
                });
        }

        public ActiveDataFeed SelectedActiveDataFeed
        {
            get { return _SelectedActiveDataFeed; }
            // The box is built from the property before assignment, so it wraps the outgoing feed;
            // switching from feed A to feed B passes a box of A.
            set { SetProperty(ref _SelectedActiveDataFeed, value, GetSelectedActiveDataFeedName, new DataFeedBox<ActiveDataFeed>(SelectedActiveDataFeed)); }
        }

        public ObservableRangeCollection<ActiveDataFeed> ActiveDataFeeds
        {
            get
            {
                // Returned from the controller on each get, with no filtering in this presenter.
                return Session.GetActiveDataFeedController().ActiveDataFeeds;
            }
        }

        public ICommand NewDataFeedCommand
        {
            get
            {
                return _NewDataFeedCommand;
            }
        }

        public ICommand EditDataFeedCommand
        {
            get
            {
                return _EditDataFeedCommand;
            }
        }

        public ICommand DeleteDataFeedCommand
        {
            get
            {
                return _DeleteDataFeedCommand;
            }
        }

        public ICommand IncreaseDataFeedPriorityCommand
        {
            get
            {
                return _IncreaseDataFeedPriorityCommand;
            }
        }

        public ICommand DecreaseDataFeedPriorityCommand
        {
            get
            {
                return _DecreaseDataFeedPriorityCommand;
            }
        }

        private void EditDataFeedDialog()
        {
            if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedActiveDataFeed))
            {
                // The view receives both the controller and the selected feed, and no refresh
                // follows.
                View.OnFeedStarted(PortfolioManagerState, Session.GetActiveDataFeedController(), SelectedActiveDataFeed);
            }
        }

        private string GetSelectedActiveDataFeedName()
        {
            return Get(() => SelectedActiveDataFeed);
        }
    }
}
