/*
 * Backs a dialog for picking a testing data set from the session's testing data set provider, with
 * OK and cancel commands. CancelClicked starts true and only a validated OK clears it. A caller
 * reads it after the dialog to learn whether a data set was really chosen.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel.Formula;

namespace PortfolioManager.Presenter.Formula.Testing
{
    public class SelectTestingDataSetPresenter: PortfolioViewModelBase<IDataWindow>
    {
        private TestingDataSetObject selectedTestingDataSetObject;
        private bool cancelClicked;
        private readonly ICommand okCommand;
        private readonly ICommand cancelCommand;

        public SelectTestingDataSetPresenter(IDataWindow view, UserSession portfolioManagerState) : base(view,
            portfolioManagerState, false, false)
        {
            // The dialog defaults to cancelled, so any exit other than a successful OK counts as a
            // cancel.
            CancelClicked = true;
            
            okCommand = new RelayCommand(() =>
            {
                // Validation goes through the view's dialog service. On failure CancelClicked
                // stays true and the view is not refreshed.
                if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedTestingDataSetObject))
                {
                    CancelClicked = false;
                    View.Refresh();
                }
            });
            
            cancelCommand = new RelayCommand(() =>
            {
                View.Refresh();
            });
        }
        
        /// <summary>
        /// The collection is read from the provider's lazy data set on every access.
        /// </summary>
        public ReadOnlyCustomBindingList<TestingDataSetObject> TestingDataSetObjects => Session.GetTestingDataSetProvider().GetLazyDataSet().DatabaseModelObjectCollection;

        public TestingDataSetObject SelectedTestingDataSetObject
        {
            get { return selectedTestingDataSetObject; }
            set
            {
                SetProperty(ref selectedTestingDataSetObject, value, () => SelectedTestingDataSetObject);
            }
        }

        public bool CancelClicked
        {
            get { return cancelClicked; }
            private set { cancelClicked = value; }
        }
        
        public ICommand OkCommand => okCommand;

        public ICommand CancelCommand => cancelCommand;
    }
}
