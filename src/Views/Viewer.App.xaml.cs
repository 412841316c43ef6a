using System;
using System.Windows;
using PortfolioManager.Culture;
using PortfolioManager.DatabaseModel;
using DevExpress.Xpf.Core;
using PortfolioManager.SystemSupport;
using PortfolioManager.DataModel;
using PortfolioManager.AppSetting;

namespace Views
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public sealed partial class MainApplication : Application
    {
        #region Private members

        private readonly LogFileNameFormatter _Logger = new LogFileNameFormatter();

        #endregion

        #region Application events

        /// <summary>
        /// Application startup event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            DispatcherUnhandledException += OnUnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += OnUnhandledException;
            if (!InitializeApplication())
            {
                return;
            }
            // The licence state comes from the hidden licence code; the user chooser hands it on
            // to the main window of the user it opens.
            new UsersWindow(ApplicationServices.ResolveService(this)).Show();
        }

        /// <summary>
        /// Event is called when application will be closed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
        }

        /// <summary>
        /// Initializes the portfolio manager; false when a step failed and the application is
        /// shutting down.
        /// </summary>
        private bool InitializeApplication()
        {
            // set application theme
            ApplicationThemeHelper.ApplicationThemeName = CommonConstants.THEME_WASHINGTON;
            // The theme name has to be set and applied before the splash screen and the first
            // windows are created, so that they open in that theme.
            ApplicationThemeHelper.UpdateApplicationThemeName();

            // Splash screen
            DXSplashScreen.Show<SplashScreenWindow>(WindowStartupLocation.CenterScreen);

            // Settings and modules are loaded before AppSettingsStore is read below, because the
            // database name and backup path come from those settings.
            StreamLoader.LoadFromStream();
            StartupBootstrap.InitializeModules();

            IReadOnlyDeveloperGeneralSettings databaseSettings = AppSettingsStore.Instance.DeveloperGeneralSettings;
            string databaseName = databaseSettings.GetExpandedDatabaseFilePath();
            string backupDirectory = AppSettingsStore.Instance.UserGeneralSettings.GetExpandedDatabaseBackupDirectoryPath();
            // A first run has no database file yet: it is created with its schema here, the only
            // path that may create it, before the rotator needs the file and the migrations run.
            if (!System.IO.File.Exists(databaseName))
            {
                StartupBootstrap.InitializeDataLayer();
            }
            // The rotator is built before the migrations touch the database, because a failed start needs it
            // to offer a rollback.
            PortfolioFileRotator databaseBackupManager = new PortfolioFileRotator(databaseName, backupDirectory, databaseSettings.MaximumDatabaseRollingBackups);

            try
            {
                StartupBootstrap.InitializeDatabase();
            }
            catch (Exception ex)
            {
                // DisplayStartupError always ends by calling Shutdown, so no later startup step
                // runs after a failure here.
                DisplayStartupError(databaseBackupManager, ex, L.Caption(CommonStringKeys.SPLASHSCREEN_LOADINGCREATINGDATABASE));
                return false;
            }

            // Each step has its own try block, so the caption passed on tells the user which stage
            // failed: creating or loading the database, or setting the language.
            try
            {
                StartupBootstrap.ConfigureDataLayer();
            }
            catch (Exception ex)
            {
                DisplayStartupError(databaseBackupManager, ex, L.Caption(CommonStringKeys.SPLASHSCREEN_LOADINGSETLANGUAGE));
                return false;
            }

            // backup data in specified directory (if checked to)
            if (AppSettingsStore.Instance.UserGeneralSettings.BackupDatabaseOnStartup)
            {
                // Backups are rotated only after the database and data layer have loaded, so a
                // database that fails to start is not rotated in as the newest backup.
                databaseBackupManager.RotateBackups();
            }

            StartupBootstrap.RegisterFormulaHighlighting();
            // These cleanup steps run after the optional backup, so the backup holds the records
            // as they were before marked and orphaned entries are deleted.
            UserLayoutManager.DeleteMarkedRecords();
            TickerCache.RegisterTickerFactories();
            MarketCatalog.DeleteMarkedMarkets();
            MarketTradingHoursTemplateSource.DeleteMarkedTemplates();
            OpenTradeQueries.DeleteOrphanedOpenTrades();
            ClosedTradesProvider.DeleteEmptyCloseTrades();
            return true;
        }

        /// <summary>
        /// Puts up a modal error window about the start up error (the unhandled exception) around the startup loading
        /// of data (from the database). If the user cancels out of this window then
        /// the application closes. If they select to rollback to a prior database then
        /// the new database name is setup, the rolling database backups are rolled back 
        /// before this location and copied to the original database location and the application
        /// itself is closed 
        /// </summary>
        /// <param name="databaseBackupManager">Database backup manager for the database</param>
        /// <param name="e">Prior exception to display</param>
        /// <param name="databaseStartupMessage">Message already displayed in drop down</param>
        private void DisplayStartupError(PortfolioFileRotator databaseBackupManager, Exception e, string databaseStartupMessage)
        {
            // Switching to explicit shutdown keeps the application alive while the error window,
            // the rollback question and the backup selection dialog open and close; with the
            // default mode, closing the first of these windows could end the process before the
            // rollback runs.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            // The splash screen is closed before any modal window so it cannot sit over the error
            // dialog or the rollback question.
            DXSplashScreen.Close();
            _Logger.LogError(databaseStartupMessage, e, CommonConstants.UNEXPECTED_EXCEPTION_CATEGORY, nameof(DisplayStartupError), 194);
            ExceptionViewer databaseStartupError = new ExceptionViewer(databaseStartupMessage, e, null);
            databaseStartupError.ShowDialog();

            if (DXMessageBox.Show(L.Caption(CommonStringKeys.BACKUPEDITOR_ROLLBACKQUESTION), L.Caption(CommonStringKeys.BACKUPEDITOR_ROLLBACKTITLE), System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                RollbackDatabaseToBackup(databaseBackupManager);
            }

            // close the application
            Shutdown();
        }

        /// <summary>
        /// Presents a modal window allowing the user to select a database backup to roll back to. If 
        /// they do select one then that rollback is done. Selection of 
        /// cancel has no effect on how the application shuts down.
        /// </summary>
        /// <param name="databaseBackupManager">Database backup manager</param>
        private void RollbackDatabaseToBackup(PortfolioFileRotator databaseBackupManager)
        {
            // delegate to display manage backups dialog
            Func<SelectRollingFileBackupWindow> userDialogInitialLoading;
            userDialogInitialLoading = () =>
            {
                return new SelectRollingFileBackupWindow(databaseBackupManager);
            };

            SelectRollingFileBackupWindow manageDatabaseBackupDialog;
            // The rollback runs only when the dialog reports success and the user did not cancel;
            // in every other case nothing is restored and the caller still shuts down.
            if (DialogLauncher.TryShowDialog(userDialogInitialLoading, out manageDatabaseBackupDialog, null) == true)
            {
                if (manageDatabaseBackupDialog.GetPresenter().CancelClicked == false)
                {
                    try
                    {
                        // RestoreBackup returns false when the chosen backup number cannot be
                        // restored; that case gets a message instead of an exception.
                        if (databaseBackupManager.RestoreBackup(manageDatabaseBackupDialog.GetPresenter().SelectedBackupFileItem.Number) == false)
                        {
                            DXMessageBox.Show(L.Caption(CommonStringKeys.BACKUPEDITOR_ROLLBACKNOTAVAIL), L.Caption(CommonStringKeys.BACKUPEDITOR_ROLLBACKERROR), MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else
                        {
                            string caption = L.Caption(CommonStringKeys.BACKUPEDITOR_ROLLBACKSUCCESS);
                            DXMessageBox.Show(caption, L.Caption(CommonStringKeys.BACKUPEDITOR_ROLLBACKCAPTION), MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                    catch (Exception e)
                    {
                        // The backup number is appended to the caption so the log and the error
                        // window name the backup that failed to restore.
                        string errorMessage = L.Caption(CommonStringKeys.BACKUPEDITOR_ROLLBACKEXCEPTION) + manageDatabaseBackupDialog.GetPresenter().SelectedBackupFileItem.Number;
                        _Logger.LogError(errorMessage, e, CommonConstants.UNEXPECTED_EXCEPTION_CATEGORY, nameof(RollbackDatabaseToBackup), 238);
                        ExceptionViewer databaseStartupError = new ExceptionViewer(errorMessage, e, null);
                        databaseStartupError.ShowDialog();
                        // After a failed restore the method returns to DisplayStartupError, which
                        // still shuts the application down.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Unobserved tast exception event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void OnUnhandledException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            // Any of these handlers can fire while startup is still running, so an open splash
            // screen is closed first; otherwise it would cover the crash report.
            if (DXSplashScreen.IsActive)
            {
                DXSplashScreen.Close();
            }

            _Logger.LogError(CommonStringKeys.ERROR_UNEXPECTED, e.Exception, CommonConstants.UNEXPECTED_EXCEPTION_CATEGORY, nameof(OnUnhandledException), 143);

            ArgumentValidator.ShowCrashReport(e.Exception);
            // Environment.Exit ends the process at once with exit code 0, without the normal Exit
            // event sequence.
            Environment.Exit(0);
        }

        /// <summary>
        /// Dispatcher unhandled exception event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void OnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            if (DXSplashScreen.IsActive)
            {
                DXSplashScreen.Close();
            }

            _Logger.LogError(CommonStringKeys.ERROR_UNEXPECTED, e.Exception, CommonConstants.UNEXPECTED_EXCEPTION_CATEGORY, nameof(OnUnhandledException), 157);

            ArgumentValidator.ShowCrashReport(e.Exception);
            // Exiting here means the dispatcher exception is never marked handled, and no later
            // handler runs.
            Environment.Exit(0);
        }

        /// <summary>
        /// Current domain unhandled exception event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // This event may occur at any time - close the splash screen in case it is open (and prevent application termination)
            if (DXSplashScreen.IsActive)
            {
                DXSplashScreen.Close();
            }

            // ExceptionObject is typed as object; the cast assumes the thrown object derives from
            // Exception and throws InvalidCastException otherwise.
            Exception ex = (Exception)e.ExceptionObject;
            _Logger.LogError(CommonStringKeys.ERROR_UNEXPECTED, ex, CommonConstants.UNEXPECTED_EXCEPTION_CATEGORY, nameof(OnUnhandledException), 173);

            ArgumentValidator.ShowCrashReport(ex);
            Environment.Exit(0);
        }

        #endregion
    }
}
