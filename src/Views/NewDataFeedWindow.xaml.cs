/*
 * A dialog that builds a NewDataFeedPresenter from the user session and the data feed manager and
 * binds to it. It also reacts to settings notifications by opening the matching settings dialog.
 */
using System.Windows.Threading;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.ObjectSetting;
using PortfolioManager.Presenter.DataFeed;

namespace Views
{
    /// <summary>
    /// Interaction logic for NewDataFeedWindow.xaml
    /// </summary>
    [ViewName( "NewDataFeed" )]
    public sealed partial class NewDataFeedWindow : TradingDialogs, IObjectSettingsConsumer, IReferenceDataListener, IView
    {
        private readonly NewDataFeedPresenter _presenter;

        public NewDataFeedWindow( UserSession session, DataFeedManager dataFeedManager )
        {
            InitializeComponent( );
            _presenter = new NewDataFeedPresenter( this, session, dataFeedManager );
            DataContext = GetPresenter( );
        }

        public NewDataFeedPresenter GetPresenter( ) => _presenter;

        public void OnObjectSettingsChanged( IObjectSettings settings )
        {
            // The dialog is created inside a factory lambda, so ShowDialogSafely decides when to
            // construct it; this window is passed along as well.
            DialogLauncher.ShowDialogSafely( ( ) => new ObjectSettingsDialog( settings ), this );
        }

        public void OnPluginSettingsChanged( ICustomPluginSettings customSettings )
        {
            // Plugin-specific settings show their own dialog, rather than going through
            // DialogLauncher.
            customSettings.ShowDialog( );
        }

        Dispatcher IView.Dispatcher => Dispatcher;

        /// <summary>
        /// A view refresh closes this dialog.
        /// </summary>
        void IView.Refresh( ) => Close( );
    }
}
