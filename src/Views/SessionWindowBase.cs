namespace Views
{
    /// <summary>
    /// Base of the windows that work on the user's data in a session of their own (stock split,
    /// trading-hours templates, ticker import).
    /// </summary>
    public abstract class SessionWindowBase : ManagerWindowBase
    {
        protected SessionWindowBase(UserSession state, bool isReadOnly)
            : base(state, isReadOnly)
        {
        }

        protected SessionWindowBase(UserSession state, IDataSession dataSession)
            : base(state, dataSession)
        {
        }
    }
}
