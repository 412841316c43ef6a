/*
 * View told when users are reset, loaded or deleted, and asked whether given content is allowed
 * for a user ID.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public interface IUserObjectObserver : IView
{
    void OnUsersReset();
    void OnUsersLoaded(IObjectCollection<UserObject> users);
    void OnUsersDeleted(IPersistentObjectSet<UserObject> users);
    bool IsUserContentAllowed(TypeSafeObjectID<UserObject> userId, ContentModel content);
}
