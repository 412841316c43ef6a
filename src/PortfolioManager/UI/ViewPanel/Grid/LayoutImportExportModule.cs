using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;
using Views;

namespace PortfolioManager.UI.ViewPanel.Grid
{
    /// <summary>
    /// Base of the layout bars of the grid panels: the window the bar's dialogs open over, the
    /// panel whose bar it fills, and the user whose layouts it handles.
    /// </summary>
    public abstract class LayoutImportExportModule : SimpleBindableObject
    {
        private readonly System.Windows.Window ownerWindow;
        private readonly BarMenuView viewPanel;
        private readonly TypeSafeObjectID<UserObject> userId;

        protected LayoutImportExportModule(System.Windows.Window ownerWindow, BarMenuView viewPanel, TypeSafeObjectID<UserObject> userId)
        {
            this.ownerWindow = ownerWindow;
            this.viewPanel = viewPanel;
            this.userId = userId;
        }

        protected System.Windows.Window GetOwnerWindow()
        {
            return ownerWindow;
        }

        protected BarMenuView GetViewPanel()
        {
            return viewPanel;
        }

        protected TypeSafeObjectID<UserObject> GetUserId()
        {
            return userId;
        }
    }
}
