using System;
using PortfolioManager.DatabaseModel;

public sealed class UserOwnerViewModel : UserEditorBase<IUserNoteSource> {
    private readonly IObjectCollection<UserObject> userObject_;
    private readonly UserObject user_;
    public UserOwnerViewModel(IUserNoteSource noteSource, IObjectCollection<UserObject> userObject) : base(noteSource, userObject.GetSession()) {
        userObject_ = userObject;
        // Calls GetByKeys with no keys rather than looking up a particular user.
        user_ = userObject.GetByKeys<UserObject>(Array.Empty<object>());
    }

    public override string Title => ResourceStrings.Lookup(-467481012);

    public override UserObject UserObject => user_;
}
