/// <summary>
/// Described value that adds a string format and the text shown for null targets.
/// </summary>
public interface IFormattedTextBinding : IDescribedValue {
    string StringFormat { get; }
    string TargetNullText { get; }
}
