/*
 * Backs a dialog in which the user picks one account from the session's dividend accounts.
 * CancelClicked starts true, and only OK with a non-null selection sets it to false. The caller
 * can read CancelClicked together with SelectedAccountObject to learn the outcome. Both commands
 * end with View.Refresh().
 */
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Common;
using PortfolioManager.View;
using System.Windows;
using System.Windows.Input;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;

namespace PortfolioManager.Presenter
{
    public class SelectAccountObjectPresenter : PortfolioViewModelBase<ISelectAccountObjectView>
    {
        private AccountObject _selectedAccountObject;
        private string _title;
        private string _description;
        private bool _cancelClicked;

        readonly ICommand _cancelCommand;
        readonly ICommand _okCommand;

        /// <summary>
        /// Unlike MarketsPresenter, this passes a data session to the base class.
        /// </summary>
        public SelectAccountObjectPresenter(ISelectAccountObjectView view, UserSession portfolioManagerState, 
                                            IDataSession sessionFactory)
            : base(view, portfolioManagerState, sessionFactory, false)
        {
            this.Title = Resources.SelectAccountObjectPresenterTitle;
            this.Description = Resources.SelectAccountObjectPresenterDescription;
            // Defaults to cancelled, so any path other than a successful OK reports cancel.
            this.CancelClicked = true;

            this._cancelCommand = new RelayCommand(this.onCancel);
            this._okCommand = new RelayCommand(this.onOk);
        }

        /// <summary>
        /// Read through GetDividends().GetAccounts() on every get, not cached.
        /// </summary>
        public ReadOnlyCustomBindingList<AccountObject> AccountObjects => this.Session.GetDividends().GetAccounts().DatabaseModelObjectCollection;

        public AccountObject SelectedAccountObject
        {
            get => this._selectedAccountObject;

            set => this.SetProperty(ref this._selectedAccountObject, value, () => this.SelectedAccountObject);
        }

        public string Title
        {
            get => this._title;

            set => this.SetProperty(ref this._title, value, () => this.Title);
        }

        public string Description {
            get => this._description;

            set => this.SetProperty(ref this._description, value, () => this.Description);
        }

        public bool CancelClicked
        {
            get => this._cancelClicked;

            // The setter is private and raises no change notification, unlike the other
            // properties.
            private set => this._cancelClicked = value;
        }

        public ICommand CancelCommand => this._cancelCommand;

        public ICommand OkCommand => this._okCommand;

        public void onOk()
        {
            // With no selection the message is shown and neither CancelClicked nor the view is
            // touched.
            if (this.SelectedAccountObject == null)
            {
                View.GetDialogService().ShowMessage(Resources.SelectAccountObjectPresenterDescription,
                                                Resources.SelectAccountObjectNothingselectedMessage,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Hand,
                                                MessageBoxResult.None);
            }
            else
            {
                this.CancelClicked = false;
                View.Refresh();
            }
        }

        public void onCancel()
        {
            // Does not reset CancelClicked; it stays at whatever the last OK left it.
            View.Refresh();
        }
    }
}
