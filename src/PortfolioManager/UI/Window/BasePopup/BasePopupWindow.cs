namespace PortfolioManager.UI.Window.BasePopup
{
    /// <summary>
    /// Base of the small pop-up windows that change the user's data (the ticker change).
    /// </summary>
    public abstract class BasePopupWindow : Views.ManagerWindowBase
    {
        protected BasePopupWindow(UserSession state, bool isReadOnly)
            : base(state, isReadOnly)
        {
        }
    }
}
