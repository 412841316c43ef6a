/// <summary>
/// Settings editor view: the view model closes it after a save and reports errors through it.
/// </summary>
public interface IUserSettingsOptionView : IView
{
}
