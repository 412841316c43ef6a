/// <summary>
/// The ticker import dialog as its view model sees it: the view model closes it, and shows its
/// validation errors over it.
/// </summary>
public interface ImportTickersFromMetastockDataDirectory : ILoadable, IView
{
}
