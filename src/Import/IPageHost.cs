/// <summary>
/// A window that hosts one page of a trade or income dialog (a detail page, a summary page or a
/// trading window base); the pages' models find their window through it.
/// </summary>
public interface IPageHost
{
}
