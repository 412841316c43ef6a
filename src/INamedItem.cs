/// <summary>
/// Supplies the name shown for an item.
/// </summary>
public interface INamedItem : IReferenceDataListener, IViewHost2
{
    string GetDisplayName();
}
