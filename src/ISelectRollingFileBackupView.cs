/// <summary>
/// View that lists the rolling backups of the database file for the user to pick one to restore.
/// </summary>
public interface ISelectRollingFileBackupView : IView
{
}
