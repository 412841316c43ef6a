namespace Views
{
    /// <summary>
    /// The view that the licence attachment's hidden code hands back (WindowAttachment); what it
    /// shows is built by that hidden code, so the class adds nothing to the window.
    /// </summary>
    public sealed class AttachedView : System.Windows.Window
    {
    }
}
