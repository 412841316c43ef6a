/// <summary>
/// The licence state of the running program. Only the hidden licence code creates it
/// (ApplicationServices.ResolveService); the program hands it on to the user chooser, the main
/// window and the user's session, whose demo-mode checks (IUserObjectObserver.IsUserContentAllowed,
/// CheckNotDemoModeKey) are given it. Nothing here makes a licence: there is no public way to
/// create one.
/// </summary>
public sealed class ContentModel
{
    private ContentModel()
    {
    }
}
