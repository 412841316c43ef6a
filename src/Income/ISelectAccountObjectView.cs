/// <summary>
/// The window that picks an account; its dialog service tells the user when none is picked.
/// </summary>
public interface ISelectAccountObjectView : IReferenceDataListener
{
}
