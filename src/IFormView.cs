/// <summary>
/// Form window that edits an existing alert.
/// </summary>
public interface IFormView : IViewComponent
{
}
