namespace Views
{
    /// <summary>
    /// Base of the dialog that picks the open trade to close.
    /// </summary>
    public abstract class GenericXamlDialog : ManagerWindowBase
    {
        protected GenericXamlDialog(UserSession state, bool isReadOnly)
            : base(state, isReadOnly)
        {
        }
    }
}
