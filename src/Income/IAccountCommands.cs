/// <summary>
/// An account editor window as its view model sees it: saving or cancelling closes it.
/// </summary>
public interface IAccountCommands : IReferenceDataListener
{
    void Close();
}
