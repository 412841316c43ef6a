/// <summary>
/// Contract for anything exposing a read-only description string.
/// </summary>
public interface IDescribable {
    string Description { get; }
}
