/*
 * Highlights every match of a list of search terms in an AvalonEdit view. Each change to the term
 * collection rebuilds one regex from the escaped terms, joined with a separator and wrapped in a
 * prefix and suffix from the resource table. When the editor colorizes a line, each match on it is
 * restyled with the italic, bold and brush settings as they stand at that moment.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

public sealed class RegexHighlighter : DocumentColorizingTransformer
{
    /// <summary>
    /// Reset to the shared OptionFactory instance whenever the term list becomes empty;
    /// ColorizeLine highlights only while it holds a value.
    /// </summary>
    private Optional<Regex> regex;
    private readonly ObservableRangeCollection<string> searchTerms;
    private bool italic;
    private bool bold;
    private Brush highlightBrush;

    public RegexHighlighter()
    {
        regex = OptionFactory.GetSharedInstance();
        searchTerms = new ObservableRangeCollection<string>();
        // Any add, remove or reset on the collection rebuilds the regex. Style setters rebuild
        // nothing, because they are only read while painting.
        GetSearchTerms().CollectionChanged += (sender, e) => UpdateRegex();
    }

    public ObservableRangeCollection<string> GetSearchTerms()
    {
        return searchTerms;
    }

    public bool GetItalic()
    {
        return italic;
    }

    public void SetItalic(bool value)
    {
        italic = value;
    }

    public bool GetBold()
    {
        return bold;
    }

    public void SetBold(bool value)
    {
        bold = value;
    }

    public Brush GetHighlightBrush()
    {
        return highlightBrush;
    }

    public void SetHighlightBrush(Brush value)
    {
        highlightBrush = value;
    }

    private void UpdateRegex()
    {
        if (GetSearchTerms().Count == 0)
        {
            regex = OptionFactory.GetSharedInstance();
            return;
        }

        // Escaping makes each term match literally, so a term a.b matches only that text and not
        // a-b.
        var escapedTerms = GetSearchTerms().Select(term => Regex.Escape(term));
        var pattern = new StringBuilder(ResourceStrings.Lookup(-467586956));
        pattern.Append(string.Join(ResourceStrings.Lookup(-467446543), escapedTerms));
        pattern.Append(ResourceStrings.Lookup(-467587040));
        // Compiled makes building slower but matching faster, and that cost is paid again on every
        // change to the terms.
        regex = new Regex(pattern.ToString(), RegexOptions.Multiline | RegexOptions.Compiled);
    }

    protected override void ColorizeLine(DocumentLine line)
    {
        if (!regex.HasValue())
            return;

        string text = CurrentContext.Document.GetText(line);
        int lineOffset = line.Offset;
        // Match indices are relative to the line text, so the line's document offset is added. For
        // example, a match at index 4 with length 3 on a line starting at 100 restyles offsets 104
        // to 107.
        for (Match match = regex.Value.Match(text); match.Success; match = match.NextMatch())
        {
            ChangeLinePart(lineOffset + match.Index, lineOffset + match.Index + match.Length, HighlightElement);
        }
    }

    private void HighlightElement(VisualLineElement element)
    {
        // Keeps the element's own font family and stretch, and keeps its style or weight unless
        // italic or bold is set.
        Typeface typeface = element.TextRunProperties.Typeface;
        element.TextRunProperties.SetTypeface(new Typeface(
            typeface.FontFamily,
            GetItalic() ? FontStyles.Italic : typeface.Style,
            GetBold() ? FontWeights.Bold : typeface.Weight,
            typeface.Stretch));
        element.TextRunProperties.SetForegroundBrush(GetHighlightBrush());
    }
}
