/// <summary>
/// The new-user window as its view model sees it: it is handed the currencies once loaded.
/// </summary>
public interface IUserNoteSource : ICurrencyListener
{
}
