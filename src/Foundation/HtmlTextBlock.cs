using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using HtmlAgilityPack;

/// <summary>
/// A text block that shows a piece of HTML: text, line breaks and bold, italic and underlined runs;
/// other tags show their content only.
/// </summary>
public class HtmlTextBlock : TextBlock
{
    public static readonly DependencyProperty HtmlProperty = DependencyProperty.Register(
        nameof(Html), typeof(string), typeof(HtmlTextBlock), new PropertyMetadata(null, OnHtmlChanged));

    public string Html
    {
        get => (string)GetValue(HtmlProperty);
        set => SetValue(HtmlProperty, value);
    }

    private static void OnHtmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var block = (HtmlTextBlock)d;
        block.Inlines.Clear();
        if (string.IsNullOrEmpty((string)e.NewValue))
            return;
        var document = new HtmlDocument();
        document.LoadHtml((string)e.NewValue);
        foreach (HtmlNode node in document.DocumentNode.ChildNodes)
        {
            Inline inline = ToInline(node);
            if (inline != null)
                block.Inlines.Add(inline);
        }
    }

    private static Inline ToInline(HtmlNode node)
    {
        if (node.NodeType == HtmlNodeType.Text)
            return new Run(WebUtility.HtmlDecode(node.InnerText));
        if (node.NodeType != HtmlNodeType.Element)
            return null;
        if (node.Name == "br")
            return new LineBreak();
        Span span;
        switch (node.Name)
        {
            case "b":
            case "strong":
                span = new Bold();
                break;
            case "i":
            case "em":
                span = new Italic();
                break;
            case "u":
                span = new Underline();
                break;
            default:
                span = new Span();
                break;
        }
        foreach (HtmlNode child in node.ChildNodes)
        {
            Inline inline = ToInline(child);
            if (inline != null)
                span.Inlines.Add(inline);
        }
        return span;
    }
}
