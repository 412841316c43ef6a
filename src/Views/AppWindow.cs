/*
 * Gives each window the application's UserSession and a UserDataHolder built from that session's
 * user id. It also hooks its own Closed event so that derived windows can clean up in RunOnClosed.
 * If that cleanup throws, the exception is logged and shown in a modal ExceptionViewer instead of
 * leaving the Closed handler.
 */
using System;
using System.Windows;

namespace Views
{
    public abstract class AppWindow : ObservableWindowBase
    {
        private readonly UserSession appSession;
        private readonly UserDataHolder session;

        protected AppWindow(UserSession portfolioManagerState, bool staStaticMode = false)
        {
            this.session = new UserDataHolder(portfolioManagerState.GetUserId(), false, staStaticMode);
            this.appSession = portfolioManagerState;
            // Subscribing in both constructors gives every derived window the Closed handling
            // without any call of its own.
            this.WireUp();
        }

        protected AppWindow(UserSession portfolioManagerState, IDataSession session)
        {
            this.session = new UserDataHolder(portfolioManagerState.GetUserId(), session, false);
            this.appSession = portfolioManagerState;
            this.WireUp();
        }

        public UserSession PortfolioManagerState
        {
            get
            {
                return this.appSession;
            }
        }
        public UserDataHolder Session
        {
            get
            {
                return this.session;
            }
        }

        private void WireUp()
        {
            this.Closed += this.OnClosed;
        }


        private void OnClosed(object sender, EventArgs e)
        {
            try
            {
                this.RunOnClosed();
            }
            catch (Exception ex)
            {
                this.GetLogger().LogError("Exception occurred while closing App Window", ex, "OnClosed", "AppWindow", 48);
                var failedToCloseWindowWnd = new ExceptionViewer("Failed To Close Application Window", ex, null);
                failedToCloseWindowWnd.ShowDialog();
            }
        }

        /// <summary>
        /// Override this for cleanup when the window closes; the default does nothing.
        /// </summary>
        protected virtual void RunOnClosed()
        { 
        }

    }
}
