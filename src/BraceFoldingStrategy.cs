using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

/// <summary>
/// Fold strategy for {} blocks. 
/// </summary>
public sealed class BraceFoldingStrategy
{
    #region Private members

    private readonly char _openingBrace;
    private readonly char _closingBrace;

    #endregion
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="BraceFoldingStrategy"/> class.
    /// </summary>
    public BraceFoldingStrategy()
    {
        // The pair is fixed here, so this strategy folds only curly-brace blocks.
        _openingBrace = '{';
        _closingBrace = '}';
    }

    #endregion
    #region Public methods
    
    /// <summary>
    /// Gets the opening brace.
    /// </summary>
    /// <returns>The opening brace.</returns>
    public char GetOpenBrace()
    {
        return _openingBrace;
    }

    /// <summary>
    /// Gets the closing brace.
    /// </summary>
    /// <returns>The closing brace.</returns>
    public char GetCloseBrace()
    {
        return _closingBrace;
    }

    /// <summary>
    /// Updates the folding.
    /// </summary>
    /// <param name="foldingManager">The folding manager.</param>
    /// <param name="document">The document.</param>
    public void UpdateFoldings(FoldingManager foldingManager, TextDocument document)
    {
        int firstErrorOffset;
        IEnumerable<NewFolding> newFoldings = CreateFoldings(document, out firstErrorOffset);
        foldingManager.UpdateFoldings(newFoldings, firstErrorOffset);
    }

    /// <summary>
    /// Creates <see cref="T:ICSharpCode.AvalonEdit.Folding.NewFolding" />s for the specified document.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="firstErrorOffset">First error offset.</param>
    /// <returns>A IEnumerable.</returns>
    public IEnumerable<NewFolding> CreateFoldings(TextDocument document, out int firstErrorOffset)
    {
        // No errors are ever reported. In AvalonEdit, -1 means there is no parse error, so
        // existing foldings are not kept past any offset.
        firstErrorOffset = -1;
        return CreateFoldings(document);
    }

    /// <summary>
    /// Creates <see cref="T:ICSharpCode.AvalonEdit.Folding.NewFolding" />s for the specified document.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <returns>A IEnumerable.</returns>
    public IEnumerable<NewFolding> CreateFoldings(ITextSource source)
    {
        List<NewFolding> foldings = new List<NewFolding>();
        Stack<int> startOffsets = new Stack<int>();
        int lastNewLineOffset = 0;
        char openingBrace = GetOpenBrace();
        char closingBrace = GetCloseBrace();            
        // This is a single pass with a stack. An unmatched '}' is ignored, and an unmatched '{'
        // stays on the stack and yields no folding.
        for (int i = 0; i < source.TextLength; i++)
        {
            char c = source.GetCharAt(i);
            if (c == openingBrace)
            {
                startOffsets.Push(i);
            }
            else if (c == closingBrace && startOffsets.Count > 0)
            {
                int startOffset = startOffsets.Pop();
                // don't fold if opening and closing brace are on the same line
                if (startOffset < lastNewLineOffset)
                {
                    // The end is i + 1, so the closing brace is inside the folded range. "{\n}"
                    // folds 0 to 3.
                    foldings.Add(new NewFolding(startOffset, i + 1));
                }
            }
            else if (c == '\n' || c == '\r')
            {
                // In "\r\n" both characters update the offset, and it ends one past the '\n'.
                lastNewLineOffset = i + 1;
            }
        }
        // Inner blocks close first and are added first. AvalonEdit expects new foldings ordered by
        // start offset.
        foldings.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
        return foldings;
    }

    #endregion
}
