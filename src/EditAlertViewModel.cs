using PortfolioManager.DatabaseModel;

/// <summary>
/// Edits an existing alert, in the session of the alert list it was picked from.
/// </summary>
public sealed class EditAlertViewModel : AlertEditorBase<IFormView>
{
    private readonly ModelChangeLogger<AlertObject> changeLogger;

    public EditAlertViewModel(IFormView view, UserSession session, IPersistentObjectSet<AlertObject> alerts)
        : base(view, session, alerts.GetSession(), alerts.Current())
    {
        // Logs the alert's changes for the session's user, as the new-alert page does.
        changeLogger = AlertManager.CreateAlertSource(Session.UserObject, alerts);
    }

    public override string Title => "Edit Alert";
}
