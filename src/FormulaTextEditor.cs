using ICSharpCode.AvalonEdit;

/// <summary>
/// The text editor of the formula windows: the formula's code, with its parameter and function
/// names highlighted by its colorizer. Names chosen in the window (a domain variable, a function)
/// are typed into the code at the caret.
/// </summary>
public sealed class FormulaTextEditor : TextEditor, IColorizableDocument
{
    private readonly ParameterHighlighter highlighter = new ParameterHighlighter();

    public ParameterHighlighter ParametersDocumentColorizingTransformer => highlighter;

    /// <summary>
    /// Puts the text where the caret is, in place of any selected text.
    /// </summary>
    public void SetTitle(string text)
    {
        SelectedText = text;
    }
}
