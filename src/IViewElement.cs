/// <summary>
/// Picker window for output fields (OutputObject is its editor's name for it).
/// </summary>
public interface IViewElement : OutputObject
{
}
