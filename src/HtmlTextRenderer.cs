/*
 * Turns an HTML fragment into WPF inlines appended to one TextBlock. RenderHtml parses the markup
 * with HtmlAgilityPack and hands each top-level node to ParseNode, which dispatches on node type
 * and tag name. The formatting parsers recurse into children through ParseNodes and then wrap or
 * decorate the result. Any node that yields null, such as a comment or an empty or unknown
 * element, is dropped together with its content. Span attributes set colour, font family and size,
 * and links open their absolute href through Process.Start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using HtmlAgilityPack;

/// <summary>
/// Класс для конвертации HTML в содержимое TextBlock
/// </summary>
public sealed class HtmlTextRenderer
{
    /// <summary>
    /// The target control; rendering only appends to its Inlines and never clears them.
    /// </summary>
    private readonly System.Windows.Controls.TextBlock _block;

    #region Constructors

    public HtmlTextRenderer(System.Windows.Controls.TextBlock block)
    {
        _block = block;
    }

    #endregion

    /// <summary>
    /// Конвертирование HTML в содержимое TextBlock
    /// </summary>
    /// <param name="html"></param>
    public void RenderHtml(string html)
    {
        var doc = new HtmlDocument();
        doc.LoadHtml(html);

        // Existing inlines are kept, so calling RenderHtml twice shows both fragments one after
        // the other.
        foreach (HtmlNode node in doc.DocumentNode.ChildNodes)
        {
            var ils = ParseNode(node);
            if (ils == null) continue;
            _block.Inlines.Add(ils);
        }
    }

    /// <summary>
    /// Конвертация HTML-ноды в Inline
    /// </summary>
    /// <param name="node">Html-нода</param>
    /// <returns></returns>
    private static Inline ParseNode(HtmlNode node)
    {
        // Parse plain text
        if (node.NodeType == HtmlNodeType.Text)
            return ParseText(node);

        // The element whose name comes from ResourceStrings keeps its inner HTML as literal text
        // instead of being parsed further, and br becomes a line break.
        if (node.NodeType == HtmlNodeType.Element)
        {
            if (node.Name == ResourceStrings.GetMessage(-467446854)) return ParseRawHtml(node);
            if (node.Name == "br") return ParseBr();
        }

        // Other tags
        if (node.NodeType == HtmlNodeType.Element)
        {
            if (node.Name == "a") return ParseA(node);
            if (node.Name == "u") return ParseU(node);
            if (node.Name == "i") return ParseI(node);
            if (node.Name == "strong") return ParseStrong(node);
            if (node.Name == ResourceStrings.GetMessage(-467586843)) return ParseSpan(node);
            if (node.Name == "sub") return ParseSub(node);
            if (node.Name == "sup") return ParseSup(node);
        }

        // Comments, unknown tags and any other node map to null, which every caller skips.
        return null;
    }

    /// <summary>
    /// Parses each child and drops nulls. No result gives null, one result is returned as is, and
    /// several are wrapped in a new Span. For example, &lt;i&gt;a&lt;br&gt;b&lt;/i&gt; yields Run,
    /// LineBreak, Run, so the Italic receives a Span holding three inlines.
    /// </summary>
    private static Inline ParseNodes(HtmlNodeCollection nodes)
    {
        var nWrapper = new List<Inline>();
        foreach (var child in nodes)
        {
            var ilTag = ParseNode(child);
            if (ilTag == null) continue;
            nWrapper.Add(ilTag);
        }

        if (nWrapper.Count == 0) return null;
        if (nWrapper.Count == 1) return nWrapper.First();

        var wrapper = new Span();
        wrapper.Inlines.AddRange(nWrapper);

        return wrapper;
    }

    /// <summary>
    /// The whole style value is handed to ColorTranslator.FromHtml as a colour, and a value it
    /// cannot parse leaves the foreground unchanged.
    /// </summary>
    private static void ParseStyle(HtmlAttributeCollection nodeAttributes, Inline tag)
    {
        foreach (var attr in nodeAttributes)
        {
            if (attr.Name == "style")
            {
                try
                {
                    var c = ColorTranslator.FromHtml(attr.Value);
                    var mediaColor = System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);

                    tag.Foreground = new SolidColorBrush(mediaColor);
                }
                catch
                {
                    // ignored
                }

                continue;
            }

            if (attr.Name == "font-family")
            {
                try
                {
                    tag.FontFamily = new System.Windows.Media.FontFamily(attr.Value);
                    continue;
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch
                {
                    // ignored
                }
            }

            // A font-family that fails to parse falls through to here and is then skipped, because
            // its name is not font-size.
            if (attr.Name != "font-size") continue;
            try
            {
                // Invariant culture, so 12.5 means twelve and a half in any user locale; a bad
                // number leaves the size unchanged.
                tag.FontSize = double.Parse(attr.Value,
                    CultureInfo.InvariantCulture.NumberFormat);
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
                /* ignored */
            }
        }
    }

    /// <summary>
    ///   Обработка простейших текстовых узлов
    /// </summary>
    /// <param name="node"> Узел </param>
    /// <returns></returns>
    private static Inline ParseText(HtmlNode node)
    {
        var run = new Run(node.InnerText);

        return run;
    }

    private static Inline ParseRawHtml(HtmlNode node)
    {
        var run = new Run(node.InnerHtml);

        return run;
    }

    private static Inline ParseBr()
    {
        var br = new LineBreak();

        return br;
    }

    private static Inline ParseSub(HtmlNode node)
    {
        if (!node.HasChildNodes) return null;
        var childInline = ParseNodes(node.ChildNodes);
        if (childInline == null) return childInline;

        // The variant is set on whatever ParseNodes returned: either the single child inline
        // itself or the wrapping Span.
        childInline.SetValue(Typography.VariantsProperty,
            FontVariants.Subscript);

        return childInline;
    }

    private static Inline ParseSup(HtmlNode node)
    {
        if (!node.HasChildNodes) return null;
        var childInline = ParseNodes(node.ChildNodes);
        if (childInline == null) return childInline;

        childInline.SetValue(Typography.VariantsProperty,
            FontVariants.Superscript);
        return childInline;
    }

    private static void ParseHref(HtmlAttributeCollection nodeAttributes, Hyperlink tag)
    {
        foreach (var attr in nodeAttributes)
        {
            // Only the first href that is a well-formed absolute URI is used; relative or
            // malformed links leave NavigateUri unset and no handler attached.
            if (attr.Name != "href" || !Uri.IsWellFormedUriString(attr.Value, UriKind.Absolute)) continue;

            tag.NavigateUri = new Uri(attr.Value, UriKind.Absolute);
            tag.RequestNavigate += HyperlinkTagRequestNavigate;

            return;
        }
    }

    private static void HyperlinkTagRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
    {
        Process.Start(e.Uri.ToString());
    }

    private static Inline ParseU(HtmlNode node)
    {
        // Empty elements, and elements whose children all parse to null, produce nothing, so
        // <u></u> adds no inline.
        if (!node.HasChildNodes) return null;
        var childInline = ParseNodes(node.ChildNodes);
        if (childInline == null) return null;

        return new Underline(childInline);
    }

    private static Inline ParseI(HtmlNode node)
    {
        if (!node.HasChildNodes) return null;

        var childInline = ParseNodes(node.ChildNodes);
        if (childInline == null) return null;

        return new Italic(childInline);
    }

    private static Inline ParseStrong(HtmlNode node)
    {
        if (!node.HasChildNodes) return null;

        var childInline = ParseNodes(node.ChildNodes);
        if (childInline == null) return null;

        return new Bold(childInline);
    }

    private static Inline ParseA(HtmlNode node)
    {
        if (!node.HasChildNodes) return null;
        var childInline = ParseNodes(node.ChildNodes);
        if (childInline == null) return null;

        // The link wraps the parsed children; the href is applied afterwards and may leave the
        // link without a target.
        var link = new Hyperlink(childInline);

        ParseHref(node.Attributes, link);

        return link;
    }

    private static Inline ParseSpan(HtmlNode node)
    {
        if (!node.HasChildNodes) return null;
        var childInline = ParseNodes(node.ChildNodes);
        if (childInline == null) return null;

        // Styles go onto the child inline rather than onto a new Span, so a single child run gets
        // the colour and font directly.
        ParseStyle(node.Attributes, childInline);
        return childInline;
    }
}
