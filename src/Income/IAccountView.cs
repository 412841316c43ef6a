/// <summary>
/// The edit-account window.
/// </summary>
public interface IAccountView : IAccountCommands
{
}
