/// <summary>
/// Window that creates a trade expense formula.
/// </summary>
public interface IElementChildFormWindow : IReferenceDataListener
{
}
