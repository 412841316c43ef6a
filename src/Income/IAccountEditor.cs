/// <summary>
/// The new-account window.
/// </summary>
public interface IAccountEditor : IAccountCommands
{
}
