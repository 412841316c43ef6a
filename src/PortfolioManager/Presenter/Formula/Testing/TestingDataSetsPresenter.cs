/*
 * Presents the session's lazily loaded testing data sets as a read-only binding list, with a
 * selected item and four relay commands: new, copy, edit and delete. Copy, edit and delete first
 * check the selection with EntityValidator through the view's message dialog service, and delete
 * also asks for confirmation. All data work goes through Session.GetTestingDataSetProvider().
 * After a successful action the session is either refreshed (delete) or has HasChanges called (the
 * rest).
 */
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel.Formula;
using System.Windows.Input;


namespace PortfolioManager.Presenter.Formula.Testing
{
	public class TestingDataSetsPresenter : PortfolioViewModelBase<ITestingDataObserver>
	{
		private TestingDataSetObject _SelectedTestingDataSetObject;
		private ICommand _NewCommand;
		private ICommand _CopyCommand;
		private ICommand _EditCommand;
		private ICommand _DeleteCommand;

		/// <summary>
		/// Each command is created once here, so the ICommand properties always return the same
		/// instances.
		/// </summary>
		public TestingDataSetsPresenter(ITestingDataObserver view, UserSession portfolioManagerState)
			: base(view, portfolioManagerState, false, true)
		{
			_NewCommand = new RelayCommand(OnNew);
			_CopyCommand = new RelayCommand(OnCopy);
			_DeleteCommand = new RelayCommand(() =>
			{
				IMessageDialogService dialogService = View.GetMessageDialogService();
				// Because of the short-circuit &&, the user is asked to confirm only when the
				// selection passes validation.
				if (EntityValidator.ValidateEntity(dialogService, SelectedTestingDataSetObject) && EntityValidator.ConfirmAction(View.GetMessageDialogService()))
				{
					TestingDataSetProvider.CreateSearch(Session.UserObject, Session.GetTestingDataSetProvider().GetLazyDataSet());
					// The item is removed from the same lazy data set that TestingDataSetObjects
					// exposes, and the session is then refreshed.
					Session.GetTestingDataSetProvider().GetLazyDataSet().Remove(SelectedTestingDataSetObject);
					Session.GetSession().Refresh();
				}
			});
			_EditCommand = new RelayCommand(OnEdit);
		}
		
		#region Properties

		public ReadOnlyCustomBindingList<TestingDataSetObject> TestingDataSetObjects
		{
			get
			{
				// This is read through the provider on every get and is not cached in a field.
				return Session.GetTestingDataSetProvider().GetLazyDataSet().DatabaseModelObjectCollection;
			}
		}

		public TestingDataSetObject SelectedTestingDataSetObject
		{
			get
			{
				return _SelectedTestingDataSetObject;
			}
			set
			{
				// The holder argument is evaluated before SetProperty runs, so it wraps the
				// previous selection, not the incoming value.
				SetProperty<TestingDataSetObject, TestingDataSetHolder<TestingDataSetObject>>(ref _SelectedTestingDataSetObject, value, CaptionText, new TestingDataSetHolder<TestingDataSetObject>(SelectedTestingDataSetObject));
			}
		}

		public ICommand NewCommand
		{
			get
			{
				return _NewCommand;
			}
		}

		public ICommand CopyCommand
		{
			get
			{
				return _CopyCommand;
			}
		}

		public ICommand DeleteCommand
		{
			get
			{
				return _DeleteCommand;
			}
		}

		public ICommand EditCommand
		{
			get
			{
				return _EditCommand;
			}
		}

		#endregion

		#region Methods

		private void OnNew()
		{
            // If the view supplies no select presenter, or OK was not clicked, nothing happens and
            // HasChanges is not called.
            if (View.TryGetSelectPresenter(out SelectDomainPresenter selectDomainPresenter))
            {
                if(selectDomainPresenter.WasOkClicked)
                {
                    IObjectSet<TestingDataSetObject> dataSetHandle = Session.GetTestingDataSetProvider().GetDataSetHandle();
                    View.ShowReportDataDialog(PortfolioManagerState, dataSetHandle, selectDomainPresenter.SelectedDomainEntry);
                    Session.GetSession().HasChanges();
                }
			}
		}

		private void OnCopy()
		{
			if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedTestingDataSetObject))
			{
				IObjectSet<TestingDataSetObject> dataSetHandle = Session.GetTestingDataSetProvider().GetDataSetHandle();
				// The selection is fetched again inside a nested unit of work opened on a fresh
				// handle, and that nested instance is what SyncDataSetValues receives.
				TestingDataSetObject nestedObject = dataSetHandle.OpenNestedSession().CreateNestedUnitOfWork().GetNestedObject<TestingDataSetObject>(SelectedTestingDataSetObject);
				TestingDataSetObject copyObject = TestingDataSetProvider.SyncDataSetValues(dataSetHandle, nestedObject);
				View.OnDomainEntriesChanged(PortfolioManagerState, Session.GetTestingDataSetProvider().CreateDataSetQuery(dataSetHandle, copyObject));
                Session.GetSession().HasChanges();
            }
		}
		
		private void OnEdit()
		{
			if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedTestingDataSetObject))
			{
				// Unlike copy, edit builds the related data set straight from the selected object,
				// without a nested unit of work.
				View.OnDomainEntriesChanged(PortfolioManagerState, Session.GetTestingDataSetProvider().CreateRelatedDataSet(SelectedTestingDataSetObject));
                Session.GetSession().HasChanges();
            }
		}

		/// <summary>
		/// Passed as a delegate to SetProperty whenever the selection changes.
		/// </summary>
		private string CaptionText()
		{
			return Get(() => SelectedTestingDataSetObject);
		}
		
		#endregion
	}

}
