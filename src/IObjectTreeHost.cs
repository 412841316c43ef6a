/// <summary>
/// Window that shows the saved parameter values of an object as a tree.
/// </summary>
public interface IObjectTreeHost : IReferenceDataListener, IBindableView
{
}
