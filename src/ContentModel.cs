using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

/// <summary>
/// The licence state of the running program. Only the hidden licence code creates it
/// (ApplicationServices.ResolveService); the program hands it on to the user chooser, the main
/// window and the user's session. The user chooser's demo-mode check
/// (IUserObjectObserver.IsUserContentAllowed, CheckNotDemoModeKey) asks it whether a user's
/// portfolio may open. Nothing here makes a licence: there is no public way to create one.
/// </summary>
public sealed class ContentModel
{
    private ContentModel()
    {
    }

    /// <summary>
    /// Whether the user's portfolio may open under this licence state. The decision is the hidden
    /// licence code's, which is not here, so it refuses.
    /// </summary>
    public bool IsUserContentAllowed(TypeSafeObjectID<UserObject> userId)
    {
        return false;
    }
}
