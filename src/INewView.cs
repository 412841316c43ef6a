/// <summary>
/// Window that creates a currency.
/// </summary>
public interface INewView : IEditableEntity
{
}
