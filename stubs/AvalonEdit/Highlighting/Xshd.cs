// Stands in for ICSharpCode.AvalonEdit.Highlighting.Xshd: the object model of an .xshd syntax
// definition (XshdSyntaxDefinition, XshdColor, XshdRuleSet, XshdKeywords, XshdRule,
// XshdReference<T>). HighlightingLoader reads it from XML and compiles it to a definition.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public abstract class XshdElement
    {
        /// <summary>Where the element was read (0 when unknown).</summary>
        public int LineNumber { get; set; }

        public int ColumnNumber { get; set; }
    }

    public class XshdSyntaxDefinition
    {
        public string Name { get; set; }

        public IList<string> Extensions { get; } = new List<string>();

        /// <summary>Colours and rule sets, in file order.</summary>
        public IList<XshdElement> Elements { get; } = new List<XshdElement>();
    }

    public class XshdColor : XshdElement
    {
        public string Name { get; set; }

        public Brush Foreground { get; set; }

        public FontWeight? FontWeight { get; set; }

        public FontStyle? FontStyle { get; set; }
    }

    /// <summary>A rule set; the one without a name is the main rule set.</summary>
    public class XshdRuleSet : XshdElement
    {
        public string Name { get; set; }

        /// <summary>Whether keywords and rules match regardless of case (null: case-sensitive).</summary>
        public bool? IgnoreCase { get; set; }

        public IList<XshdElement> Elements { get; } = new List<XshdElement>();
    }

    /// <summary>Whole words shown in one colour.</summary>
    public class XshdKeywords : XshdElement
    {
        public XshdReference<XshdColor> ColorReference { get; set; }

        public IList<string> Words { get; } = new List<string>();
    }

    /// <summary>Text matching a regular expression, shown in one colour.</summary>
    public class XshdRule : XshdElement
    {
        public string Regex { get; set; }

        public XshdReference<XshdColor> ColorReference { get; set; }
    }

    /// <summary>Either a reference by name (to an element of this definition when
    /// referencedDefinition is null, else of the named definition) or an inline element.</summary>
    public struct XshdReference<T> where T : XshdElement
    {
        public XshdReference(string referencedDefinition, string referencedElement)
        {
            ReferencedDefinition = referencedDefinition;
            ReferencedElement = referencedElement;
            InlineElement = null;
        }

        public XshdReference(T inlineElement)
        {
            ReferencedDefinition = null;
            ReferencedElement = null;
            InlineElement = inlineElement;
        }

        public string ReferencedDefinition { get; }

        public string ReferencedElement { get; }

        public T InlineElement { get; }

        /// <summary>True when the reference names nothing and holds nothing.</summary>
        public bool IsEmpty => ReferencedElement == null && InlineElement == null;
    }
}
