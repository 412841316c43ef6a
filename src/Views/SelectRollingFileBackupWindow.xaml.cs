/*
 * A window that builds a SelectRollingFileBackupPresenter over the given file rotator and uses it
 * as its data context. The window serves as the presenter's view.
 */
using System.Windows.Threading;
using PortfolioManager.Presenter.Backup;

namespace Views
{
    /// <summary>
    /// Interaction logic for SelectRollingFileBackupWindow.xaml
    /// </summary>
    [ViewName( "SelectRollingFileBackup" )]
    public sealed partial class SelectRollingFileBackupWindow : LoggedDxWindow, ISelectRollingFileBackupView, IView
    {
        private readonly SelectRollingFileBackupPresenter _presenter;

        public SelectRollingFileBackupWindow( PortfolioFileRotator rotator )
        {
            InitializeComponent( );
            // The presenter receives this window as its view before DataContext is set.
            _presenter = new SelectRollingFileBackupPresenter( this, rotator );
            DataContext = GetPresenter( );
        }

        public SelectRollingFileBackupPresenter GetPresenter( ) => _presenter;

        Dispatcher IView.Dispatcher => Dispatcher;

        /// <summary>
        /// A refresh request closes the window.
        /// </summary>
        void IView.Refresh( ) => Close( );
    }
}
