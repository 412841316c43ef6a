namespace Views
{
    /// <summary>
    /// Base of the ticker type dialog, which works in the data session of the ticker list it adds
    /// to.
    /// </summary>
    public abstract class DXWindowPortfolioManagerState : ManagerWindowBase
    {
        protected DXWindowPortfolioManagerState(UserSession state, IDataSession dataSession)
            : base(state, dataSession)
        {
        }
    }
}
