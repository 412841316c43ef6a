using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using PortfolioManager.Collection.BindingList;

/// <summary>
/// Colours the names in a formula's text: the formula's parameter names in the parameter brush,
/// and the names of the formula language's functions in bold. Each kind is highlighted only while
/// it is switched on; both start off.
/// </summary>
public sealed class ParameterHighlighter : DocumentColorizingTransformer
{
    private static readonly Regex NamePattern = new Regex(@"\b[A-Za-z_][A-Za-z0-9_]*\b", RegexOptions.Compiled);

    private readonly CustomBindingList<string> parameterNames = new CustomBindingList<string>();
    private bool highlightParameters;
    private bool highlightFunctions;
    private Brush parameterBrush = Brushes.Black;

    /// <summary>
    /// The parameter names to highlight; the editor's window replaces them whenever the formula's
    /// parameters change.
    /// </summary>
    public CustomBindingList<string> GetParameterNames()
    {
        return parameterNames;
    }

    public void SetHighlightParameters(bool value)
    {
        highlightParameters = value;
    }

    public void SetHighlightFunctions(bool value)
    {
        highlightFunctions = value;
    }

    public void SetParameterBrush(Brush value)
    {
        parameterBrush = value;
    }

    protected override void ColorizeLine(DocumentLine line)
    {
        string text = CurrentContext.Document.GetText(line);
        for (Match match = NamePattern.Match(text); match.Success; match = match.NextMatch())
        {
            int start = line.Offset + match.Index;
            int end = start + match.Length;
            if (highlightParameters && parameterNames.Contains(match.Value))
            {
                ChangeLinePart(start, end, element => element.TextRunProperties.SetForegroundBrush(parameterBrush));
            }
            else if (highlightFunctions && FunctionRegistry.FunctionInfos.ContainsKey(match.Value))
            {
                ChangeLinePart(start, end, element =>
                {
                    Typeface typeface = element.TextRunProperties.Typeface;
                    element.TextRunProperties.SetTypeface(new Typeface(typeface.FontFamily, typeface.Style, FontWeights.Bold, typeface.Stretch));
                });
            }
        }
    }
}
