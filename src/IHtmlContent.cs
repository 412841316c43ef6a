/// <summary>
/// Describable content that also exposes an HTML string.
/// </summary>
public interface IHtmlContent : IDescribable {
    string Html { get; }
}
