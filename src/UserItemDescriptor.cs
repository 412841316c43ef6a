/*
 * Supplies the title and the edited user object to a user editor, taking both the session and the
 * object from one object set.
 */
using PortfolioManager.DatabaseModel;

public sealed class UserItemDescriptor : UserEditorBase<IWindowHost>
{
    private readonly IPersistentObjectSet<UserObject> userObjects;

    public UserItemDescriptor(IWindowHost host, IPersistentObjectSet<UserObject> userObjects)
        : base(host, userObjects.GetSession())
    {
        this.userObjects = userObjects;
    }

    public override string Title => ResourceStrings.Lookup(-467480900);

    /// <summary>
    /// Read anew on each access, so it follows the set's current item.
    /// </summary>
    public override UserObject UserObject => userObjects.Current();
}
