/// <summary>
/// A formula text editor whose parameter and function names its colorizer highlights.
/// </summary>
public interface IColorizableDocument
{
    ParameterHighlighter ParametersDocumentColorizingTransformer { get; }
}
