namespace Views
{
    /// <summary>
    /// Base of the ticker manager window.
    /// </summary>
    public abstract class ManagerViewBase : ManagerWindowBase
    {
        protected ManagerViewBase(UserSession state, bool isReadOnly)
            : base(state, isReadOnly)
        {
        }
    }
}
