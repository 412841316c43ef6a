/// <summary>
/// The view of the custom grid column editor model.
/// </summary>
public interface ICustomGridColumnsView : IEntity
{
}
