/// <summary>
/// Describable binding naming a property path and a string format.
/// </summary>
public interface IPropertyBinding : IDescribable {
	string PropertyPath { get; }
	string StringFormat { get; }
}
