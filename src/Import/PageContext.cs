/// <summary>
/// The view of the alert editor pages: the alert window the page model closes and reports
/// validation errors to.
/// </summary>
public interface PageContext : IViewComponent
{
}
