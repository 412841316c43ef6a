/// <summary>
/// Host of the dividend list wizard.
/// </summary>
public interface ViewHost : IOrdinalProvider
{
}
