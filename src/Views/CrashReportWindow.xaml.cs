/*
 * Shows an error report in a window and gives its presenter the view services it needs. The
 * constructor centers the window on its owner or the screen, builds a CrashReportPresenter with
 * this window as its view, and binds the window to that presenter. The presenter can then show a
 * screenshot, ask the user for a .jpg save path, or show a loading screen. A refresh request
 * closes the window.
 */
using DevExpress.Xpf.DocumentViewer;
using PortfolioManager.Presenter.CrashReport;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Views
{
    [ViewName("CrashReport")]
    public sealed partial class CrashReportWindow : LoggedDxWindow, IFileImageService, IView
    {
        private readonly CrashReportPresenter presenter;

        public CrashReportWindow(ErrorReport model, Window owner = null)
        {
            // The owner is set before InitializeComponent, so CenterOwner has a window to center
            // on when the window opens.
            if (owner != null)
			{
				Owner = owner;
				WindowStartupLocation = WindowStartupLocation.CenterOwner;
			}
			else
				WindowStartupLocation = WindowStartupLocation.CenterScreen;

			InitializeComponent();
            // The presenter gets this window as its view; DataContext is assigned only after the
            // presenter exists, so bindings never see a null presenter.
            presenter = new CrashReportPresenter(this, model);
            DataContext = GetPresenter();
        }

        #region IFileImageService Members

        public CrashReportPresenter GetPresenter() => presenter;

        public void SetImage(BitmapImage screenshot)
		{
			image.Source = screenshot;
		}
        
        public bool TryGetImagePath(string systemGuid, string user, out string file)
        {
            bool result = false;
			// With user "u1" and systemGuid "g1", the suggested name is "Prime_u1_g1", and
			// DefaultExt appends ".jpg" when the user types no extension.
			var sfd = new Microsoft.Win32.SaveFileDialog()
			{
				DefaultExt = ".jpg",
				Filter = "Preview Files (.jpg)| *.jpg",
				FileName = $"Prime_{user}_{systemGuid}"
			};

			// ShowDialog returns a nullable bool, and only true counts as a choice; false or null
			// sets file to null and returns false.
			bool? isDialogOpen = sfd.ShowDialog();
			if (isDialogOpen == true)
			{
                file = sfd.FileName;
				result = true;
			}
            else
                file = null;

            return result;
        }

        public IDisposable BeginImageLoad()
		{
			var loadingScreen = new LoadingView() { LoadingMessage = "Creating screenshot …" };
			loadingScreen.Show();

			// The loading view is shown first and then handed back wrapped in a WindowScope, so
			// the caller holds it as an IDisposable.
			IDisposable dispose = new WindowScope(loadingScreen);
			return dispose;
		}

        #endregion
        #region IView Members

        Dispatcher IView.Dispatcher => this.Dispatcher;

        void IView.Refresh()
        {
            // A refresh closes the window instead of reloading it.
            Close();
        }

        #endregion
    }
}
