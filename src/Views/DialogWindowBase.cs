namespace Views
{
    /// <summary>
    /// Base of the trade group union dialogs; a dialog window over the database objects. The
    /// watch list's symbol import dialog opens it on the caller's session, with its own data holder
    /// over the given data session (as ManagerWindowBase does).
    /// </summary>
    public abstract class DialogWindowBase : TradingDialogWindowBase
    {
        private readonly UserDataHolder session;
        private readonly UserSession portfolioManagerState;

        protected DialogWindowBase()
        {
        }

        protected DialogWindowBase(UserSession state, IDataSession dataSession)
        {
            session = new UserDataHolder(state.GetUserId(), dataSession, false);
            portfolioManagerState = state;
        }

        public UserDataHolder Session
        {
            get { return session; }
        }

        public UserSession PortfolioManagerState
        {
            get { return portfolioManagerState; }
        }
    }
}
