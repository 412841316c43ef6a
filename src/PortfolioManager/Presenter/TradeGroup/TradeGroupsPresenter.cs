using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Presenter.TradeGroup
{
    /// <summary>
    /// Represents an object that allows users to create, delete or update trade groups.
    /// </summary>
    public class TradeGroupsPresenter : PortfolioViewModelBase<ITradeGroupObserver>
    {
        #region Private Members
        //These objects are used for binding
        private TradeGroupObject _selectedTradeGroupObject;
        //These are the commands
        private readonly ICommand _newTradeGroupCommand;
        private readonly ICommand _editTradeGroupCommand;
        private readonly ICommand _deleteTradeGroupCommand;
        #endregion

        /// <summary>
        /// Instance of the class.
        /// </summary>
        public TradeGroupsPresenter(ITradeGroupObserver view, UserSession portfolioManagerState) 
            :base(view, portfolioManagerState, false, true)
        {
            // Each command is made once and held in a readonly field, so the view always binds to
            // the same instances.
            _newTradeGroupCommand = new RelayCommand(NewTradeGroup);
            _editTradeGroupCommand = new RelayCommand(EditExistingTradeGroup);
            _deleteTradeGroupCommand = new RelayCommand(DeleteExistingTradeGroup);
        }
        #region Public Members
        /// <summary>
        /// List of users trade group objects bound to the grid view.
        /// </summary>
        public ReadOnlyCustomBindingList<TradeGroupObject> TradeGroupObjects
        {
            // Read fresh from the data session on every get instead of being cached, so the grid
            // shows whatever collection the session holds now.
            get { return Session.GetTaxLots().GetTradeGroupObjects().DatabaseModelObjectCollection; }
        }
        /// <summary>
        /// Selected trade group.
        /// </summary>
        public TradeGroupObject SelectedTradeGroupObject
        {
            get { return _selectedTradeGroupObject; }
            set { SetProperty(ref _selectedTradeGroupObject, value, () => SelectedTradeGroupObject); }
        }
        /// <summary>
        /// Used by the view to create a new trade group.
        /// </summary>
        public ICommand NewTradeGroupCommand
        {
            get { return _newTradeGroupCommand; }
        }
        /// <summary>
        /// Edit an existing trade group.
        /// </summary>
        public ICommand EditTradeGroupCommand
        {
            get { return _editTradeGroupCommand; }
        }
        /// <summary>
        /// Delete an existing trade group.
        /// </summary>
        public ICommand DeleteTradeGroupCommand
        {
            get { return _deleteTradeGroupCommand; }
        }
        #endregion
        #region Private Helper Functions
        /// <summary>
        /// Creates a new instance of the object, updating the view appropriately.
        /// </summary>
        private void NewTradeGroup()
        {
            // A new group starts from a query object taken from the session and is then handed to
            // the view, so it is never built from the current selection.
            var tradeGroupTransactionObject = Session.GetTaxLots().GetTradeGroupQuery();
            View.OnTradeGroupsAdded(PortfolioManagerState, tradeGroupTransactionObject);
            // The session is committed right after the view call, and this runs even when no
            // selection has been made.
            Session.GetSession().Refresh();
        }
        /// <summary>
        /// Edits an existing object, updating the view appropriately.
        /// </summary>
        private void EditExistingTradeGroup()
        {
            // Editing goes ahead only after the selection passes validation, which is given the
            // view's dialog service to report problems.
            if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedTradeGroupObject))
            {
                var tradeGroupTransactionObject = Session.GetTaxLots().BuildTradeGroupMapping(SelectedTradeGroupObject);
                View.OnTradeGroupsChanged(PortfolioManagerState, tradeGroupTransactionObject);
                Session.GetSession().Refresh();
            }
        }
        /// <summary>
        /// Deletes an existing object, updating the view appropriately.
        /// </summary>
        private void DeleteExistingTradeGroup()
        {
            // The confirmation is asked only once validation has passed, because && stops at the
            // first false, so an invalid selection never brings up the prompt.
            if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedTradeGroupObject) && EntityValidator.ConfirmAction(View.GetMessageDialogService()))
            {
                // The user's trade group collection is built from the session's trade groups
                // before the delete, and the delete then works on that same collection.
                UserTradeGroupsModel.CreateTradeGroupCollection(Session.UserObject, Session.GetTaxLots().GetTradeGroupObjects());
                Session.GetTaxLots().GetTradeGroupObjects().Remove(SelectedTradeGroupObject);
                // The session is committed only when the delete went ahead, so a cancelled
                // confirmation commits nothing.
                Session.GetSession().Refresh();
            }
        }
        #endregion
    }
}
