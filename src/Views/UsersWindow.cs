using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.User;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Views
{
	[ViewName("Users")]
	public sealed class UsersWindow : LoggedDxWindow, IUserObjectObserver, IView, IComponentConnector
	{
		private readonly UsersPresenter presenter;

		internal BarButtonItem dashboardItem;

		internal BarButtonItem userListItem;

		internal BarButtonItem sessionItem;

		internal BarButtonItem helpItem;

		private bool contentLoaded;

		public UsersPresenter GetPresenter()
		{
			return presenter;
		}

		public UsersWindow(ContentModel currentUser)
		{
			InitializeComponent();
			presenter = new UsersPresenter(this, currentUser);
			base.DataContext = GetPresenter();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			if (DXSplashScreen.IsActive)
			{
				DXSplashScreen.Close();
			}
		}

		public void ShowDashboard()
		{
			DialogLauncher.ShowDialogSafely(() => new DashboardWindow(), this);
		}

		public void OnUsersLoaded(IObjectCollection<UserObject> user)
		{
			DialogLauncher.ShowDialogSafely(() => new NewUserWindow(user), this);
		}

		public void OnUsersDeleted(IPersistentObjectSet<UserObject> usersGridFiguresCollection)
		{
			DialogLauncher.ShowDialogSafely(() => new EditUserWindow(usersGridFiguresCollection), this);
		}

		public bool TryShowUserPortfolio(TypeSafeObjectID<UserObject> currentUserID, ContentModel currentUser)
		{
			Func<Main> func = delegate
			{
				TypeSafeObjectID<UserObject> val = currentUserID;
				return new Main(val, currentUser);
			};
			Main value;
			if (new WindowLoader<Main>(func).TryLoadWindowLogged(out value, null))
			{
				Application.Current.MainWindow = value;
				return true;
			}
			return false;
		}

		public void OnUsersReset()
		{
			DialogLauncher.ShowDialogSafely(() => new CurrenciesWindow(), this);
		}

		// The chosen user's main window opens only when the licence state allows that user; the
		// chooser closes only when it opened.
		bool IUserObjectObserver.IsUserContentAllowed(TypeSafeObjectID<UserObject> userId, ContentModel content)
		{
			return content.IsUserContentAllowed(userId) && TryShowUserPortfolio(userId, content);
		}

		private void OnDashboardItemClick(object sender, ItemClickEventArgs e)
		{
			ShowDashboard();
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!contentLoaded)
			{
				contentLoaded = true;
				Uri uriResource = new Uri(ResourceStrings.Lookup(-467654609), UriKind.Relative);
				Application.LoadComponent(this, uriResource);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		internal Delegate CreateEventHandler(Type delegateType, string handler)
		{
			return Delegate.CreateDelegate(delegateType, this, handler);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				dashboardItem = (BarButtonItem)target;
				dashboardItem.ItemClick += new ItemClickEventHandler(OnDashboardItemClick);
				break;
			case 2:
				userListItem = (BarButtonItem)target;
				break;
			case 3:
				sessionItem = (BarButtonItem)target;
				sessionItem.ItemClick += delegate
				{
					new WindowAttachment(DataSessionManager.GetInstance()).Attach(this);
				};
				break;
			case 4:
				helpItem = (BarButtonItem)target;
				helpItem.ItemClick += delegate
				{
					ProcessLauncher.StartProcess(ResourceStrings.Lookup(-467546406));
				};
				break;
			default:
				contentLoaded = true;
				break;
			}
		}

		Dispatcher IView.Dispatcher => base.Dispatcher;

		void IView.Refresh()
		{
			Close();
		}
	}
}
