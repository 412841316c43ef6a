/// <summary>
/// Settings editor view: the view model closes it after a save and reports errors through it.
/// </summary>
public interface IUserSettingsOptionView : IViewHost2
{
    /// <summary>
    /// Refreshing a settings host closes it, as for every other view host.
    /// </summary>
    void DialogClose() => Refresh();

    IMessageDialogService Self() => GetDialogService();
}
