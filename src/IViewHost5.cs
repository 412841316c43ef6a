/// <summary>
/// Host of a payout editor.
/// </summary>
public interface IViewHost5 : IReferenceDataListener
{
}
