/*
 * Backs a user list with commands for the selected user: new, edit, delete, make default, clear
 * default, and a main command gated by a content check, plus one that only asks the view to reset.
 * Every data command goes through one UserDefaultsManager built in the constructor, and each calls
 * Refresh on its data session after its change or view call. Commands that need a user first pass
 * the selection to EntityValidator.ValidateEntity and do nothing if that fails.
 */
using PortfolioManager.DatabaseModel;
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;

namespace PortfolioManager.Presenter.User
{
	public class UsersPresenter : ViewHolder<IUserObjectObserver>
	{
		/// <summary>
		/// Used only by the main command, passed with the selected user's ID to the view's content
		/// check.
		/// </summary>
		private readonly ContentModel licenseState;
		private readonly UserDefaultsManager usersModel;
		private readonly ICommand currenciesCommand;
		private readonly ICommand mainCommand;
		private readonly ICommand editUserCommand;
		private readonly ICommand deleteUserCommand;
		private readonly ICommand newUserCommand;
		private readonly ICommand makeUserDefaultCommand;
		private readonly ICommand clearDefaultUserCommand;
		private DatabaseModel.UserObject selectedUserObject;

		public UsersPresenter(IUserObjectObserver view, ContentModel licenseState) : base(view)
		{
			this.licenseState = licenseState;
			// The user manager gets its own committer here rather than one supplied by the caller.
			XpoSessionCommitter childSession = new XpoSessionCommitter(false);
			this.usersModel = new UserDefaultsManager(childSession, false);

			this.currenciesCommand = new RelayCommand(() =>
			{
				// Needs no selection and changes no data; it only tells the view to reset.
				this.View.OnUsersReset();
			}, false);

			this.mainCommand = new RelayCommand(this.CreateNewMainCommand, false);

			this.editUserCommand = new RelayCommand(() =>
			{
				if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedUserObject))
				{
					// The source for the selected user goes to the view's OnUsersDeleted, and
					// Refresh runs only after that call returns.
					IModelSource<DatabaseModel.UserObject, DatabaseModel.UserObject> editUserDialog = this.usersModel.GetUserIndex(this.SelectedUserObject);
					this.View.OnUsersDeleted(editUserDialog);
					this.usersModel.GetDataSession().Refresh();
				}
			}, false);

			this.deleteUserCommand = new RelayCommand(this.CreateDeleteUserCommand, false);

			this.newUserCommand = new RelayCommand(this.CreateNewUserCommand, false);

			this.makeUserDefaultCommand = new RelayCommand(() =>
			{
				if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedUserObject))
				{
					// Making a user the default goes through the manager, and the refresh runs
					// only if the selection check passed.
					this.usersModel.MakeDefaultUser(this.SelectedUserObject);
					this.usersModel.GetDataSession().Refresh();
				}
			}, false);

			this.clearDefaultUserCommand = new RelayCommand(this.CreateClearDefaultUserCommand, false);
		}

		private void CreateNewUserCommand()
		{
			IObjectSet<UserObject> newUserDialog = this.usersModel.GetUserSource();
			View.OnUsersLoaded(newUserDialog);

			this.usersModel.GetDataSession().Refresh();
		}

		private void CreateDeleteUserCommand()
		{
			if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedUserObject))
			{
				// Runs only when both the selection check and the user's confirmation pass;
				// otherwise nothing is removed and no refresh runs.
				if (EntityValidator.ConfirmAction(View.GetMessageDialogService()))
				{
					this.usersModel.GetUsers().Remove(SelectedUserObject);
					this.usersModel.GetDataSession().Refresh();
				}
			}
		}

		private void CreateNewMainCommand()
		{
			if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedUserObject))
			{
				// The view refreshes only if it allows content for this user's ID under the
				// license state; no data session is refreshed here.
				if (View.IsUserContentAllowed(SelectedUserObject.TypeSafeUserObjectID, this.licenseState))
				{
					this.View.Refresh();
				}
			}
		}

		private void CreateClearDefaultUserCommand()
		{
			if (EntityValidator.ValidateEntity(this.View.GetMessageDialogService(), SelectedUserObject))
			{
				// Same steps as MakeUserDefaultCommand, with ClearDefaultUser in place of
				// MakeDefaultUser.
				this.usersModel.ClearDefaultUser(SelectedUserObject);
				this.usersModel.GetDataSession().Refresh();
			}
		}

		public ICommand CurrenciesCommand
		{
			get
			{
				return this.currenciesCommand;
			}
		}

		public ICommand MainCommand
		{
			get
			{
				return this.mainCommand;
			}
		}

		public ICommand EditUserCommand
		{
			get
			{
				return this.editUserCommand;
			}
		}

		public ICommand DeleteUserCommand
		{
			get
			{
				return this.deleteUserCommand;
			}
		}

		public ICommand NewUserCommand
		{
			get
			{
				return this.newUserCommand;
			}
		}

		public ICommand MakeUserDefaultCommand
		{
			get
			{
				return this.makeUserDefaultCommand;
			}
		}

		public ICommand ClearDefaultUserCommand
		{
			get
			{
				return this.clearDefaultUserCommand;
			}
		}

		public DatabaseModel.UserObject SelectedUserObject
		{
			get
			{
				return this.selectedUserObject;
			}
			set
			{
				this.SetProperty(ref this.selectedUserObject, value, () => SelectedUserObject);
			}
		}

		public PortfolioManager.Collection.BindingList.ReadOnlyCustomBindingList<DatabaseModel.UserObject> UserObjects
		{
			get
			{
				// Fetched from the manager on each get rather than kept in a field.
				return this.usersModel.GetUsers().DatabaseModelObjectCollection;
			}
		}

	}
}
