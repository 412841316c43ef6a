/// <summary>
/// Host of a payout editor.
/// </summary>
public interface IPayoutEditorHost : IReferenceDataListener
{
}
