/// <summary>
/// Window that edits an existing object (a currency or a custom grid column).
/// </summary>
public interface IEditView : IView
{
}
