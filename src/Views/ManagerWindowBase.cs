/*
 * Abstract window base that builds a per-user data holder from a UserSession and runs the
 * overridable RunStartup hook when the window's Closed event fires. Any exception from that hook
 * is logged and shown in an ExceptionViewer dialog, not rethrown. Each button handler opens a
 * dialog fed by a fresh UserDataHolder for the same user, then refreshes the matching part of this
 * window's own Session.
 */
using System;
using System.Windows;

namespace Views
{
    public abstract class ManagerWindowBase : ObservableWindowBase
    {
        private readonly UserDataHolder session;
        private readonly UserSession portfolioManagerState;

        protected ManagerWindowBase(UserSession state, IDataSession dataSession)
        {
            session = new UserDataHolder(state.GetUserId(), dataSession, false);
            portfolioManagerState = state;
            RegisterClosedHandler();
        }

        /// <summary>
        /// The holder is given false and isReadOnly here, where the other constructor passes the
        /// supplied dataSession instead.
        /// </summary>
        protected ManagerWindowBase(UserSession state, bool isReadOnly = false)
        {
            session = new UserDataHolder(state.GetUserId(), false, isReadOnly);
            portfolioManagerState = state;
            RegisterClosedHandler();
        }

        /// <summary>
        /// Leaves Session and PortfolioManagerState null, so the button handlers only work on
        /// windows built with one of the other constructors.
        /// </summary>
        protected ManagerWindowBase()
        {
            RegisterClosedHandler();
        }

        public UserDataHolder Session
        {
            get { return session; }
        }

        public UserSession PortfolioManagerState
        {
            get { return portfolioManagerState; }
        }

        /// <summary>
        /// Each constructor calls this once, so the handler is attached exactly once per instance.
        /// </summary>
        private void RegisterClosedHandler()
        {
            Closed += OnWindowClosed;
        }

        /// <summary>
        /// Exceptions from RunStartup stop here, so closing the window does not fail when the hook
        /// fails.
        /// </summary>
        private void OnWindowClosed(object sender, EventArgs e)
        {
            try
            {
                RunStartup();
            }
            catch (Exception exception)
            {
                GetLogger().LogError(ResourceStrings.Lookup(-467550025), exception, ResourceStrings.Lookup(-467550103), ResourceStrings.Lookup(-467589189), 57);
                ExceptionViewer dialog = new ExceptionViewer(ResourceStrings.Lookup(-467549735), exception, null);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Empty by default, so closing does nothing extra unless a subclass overrides this hook.
        /// </summary>
        protected virtual void RunStartup()
        {
        }

        protected void OnSessionButtonClick(object sender, RoutedEventArgs e)
        {
            // The dialog works on its own holder, keyed by the current user's object ID, rather
            // than on this window's Session.
            UserDataHolder holder = new UserDataHolder(Session.UserObject.TypeSafeUserObjectID, false, false);
            DialogLauncher.ShowDialogSafely(() => new global::FormulaEditorWindow(PortfolioManagerState, holder.TransactionScopeContext().GetFormulaStore()), this);
            // Runs after ShowDialogSafely returns, so this window's transaction context is
            // refreshed after the formula editor has been shown.
            Session.TransactionScopeContext().Refresh();
        }

        protected void OnPortfolioButtonClick(object sender, RoutedEventArgs e)
        {
            UserDataHolder holder = new UserDataHolder(Session.UserObject.TypeSafeUserObjectID, false, false);
            DialogLauncher.ShowDialogSafely(() => new NewCurrencyWindow(holder.GetTags().GetCurrencyList()), this);
            // Refreshes this window's tags, which the currency dialog's separate holder was
            // reading from.
            Session.GetTags().Refresh();
        }

        protected void OnMarketButtonClick(object sender, RoutedEventArgs e)
        {
            UserDataHolder holder = new UserDataHolder(Session.UserObject.TypeSafeUserObjectID, false, false);
            DialogLauncher.ShowDialogSafely(() => new NewMarketWindow(holder.GetMarketCatalog().GetAllMarkets()), this);
            // Refreshes this window's market catalog, which the market dialog's separate holder
            // was reading from.
            Session.GetMarketCatalog().Refresh();
        }
    }
}
