/// <summary>
/// Describable item carrying a text string.
/// </summary>
public interface ITextLabel : IDescribable {
    string Text { get; }
}
