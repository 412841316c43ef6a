// Stands in for ICSharpCode.AvalonEdit.Highlighting.Xshd.HighlightingLoader: reads an .xshd file
// (SyntaxDefinition with Color, RuleSet, Keywords/Word and Rule elements, in the 2008 xshd
// namespace) into an XshdSyntaxDefinition, and compiles one into an IHighlightingDefinition,
// resolving colour references within the definition or through a resolver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public static class HighlightingLoader
    {
        public const string Namespace = "http://icsharpcode.net/sharpdevelop/syntaxdefinition/2008";

        /// <summary>Reads the syntax definition at the reader's position.</summary>
        public static XshdSyntaxDefinition LoadXshd(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }
            XDocument document;
            try
            {
                document = XDocument.Load(reader, LoadOptions.SetLineInfo);
            }
            catch (XmlException ex)
            {
                throw new HighlightingDefinitionInvalidException(ex.Message, ex);
            }
            var root = document.Root;
            if (root == null || root.Name != XName.Get("SyntaxDefinition", Namespace))
            {
                throw new HighlightingDefinitionInvalidException("The root element must be SyntaxDefinition in the namespace " + Namespace + ".");
            }

            var definition = new XshdSyntaxDefinition { Name = (string)root.Attribute("name") };
            var extensions = (string)root.Attribute("extensions");
            if (!string.IsNullOrEmpty(extensions))
            {
                foreach (var extension in extensions.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    definition.Extensions.Add(extension.Trim());
                }
            }
            foreach (var element in root.Elements())
            {
                switch (LocalName(element))
                {
                    case "Color":
                        definition.Elements.Add(ReadColor(element));
                        break;
                    case "RuleSet":
                        definition.Elements.Add(ReadRuleSet(element));
                        break;
                    default:
                        throw Unsupported(element);
                }
            }
            return definition;
        }

        /// <summary>Reads and compiles the definition at the reader's position.</summary>
        public static IHighlightingDefinition Load(XmlReader reader, IHighlightingDefinitionReferenceResolver resolver)
        {
            return Load(LoadXshd(reader), resolver);
        }

        /// <summary>Compiles the definition: every colour reference must name a colour of this
        /// definition, or (with a definition name) one the resolver knows; there must be exactly one
        /// main (unnamed) rule set.</summary>
        public static IHighlightingDefinition Load(XshdSyntaxDefinition syntaxDefinition, IHighlightingDefinitionReferenceResolver resolver)
        {
            if (syntaxDefinition == null)
            {
                throw new ArgumentNullException(nameof(syntaxDefinition));
            }
            var result = new LoadedHighlightingDefinition(syntaxDefinition.Name);

            foreach (var color in syntaxDefinition.Elements.OfType<XshdColor>())
            {
                if (string.IsNullOrEmpty(color.Name))
                {
                    throw Invalid(color, "A Color directly in SyntaxDefinition needs a name.");
                }
                if (result.Colors.ContainsKey(color.Name))
                {
                    throw Invalid(color, "The color '" + color.Name + "' is defined twice.");
                }
                result.Colors.Add(color.Name, ToColor(color));
            }

            var ruleSets = syntaxDefinition.Elements.OfType<XshdRuleSet>().ToList();
            var main = ruleSets.Where(r => string.IsNullOrEmpty(r.Name)).ToList();
            if (main.Count != 1)
            {
                throw new HighlightingDefinitionInvalidException("A syntax definition needs exactly one rule set without a name; it has " + main.Count + ".");
            }
            foreach (var xshdRuleSet in ruleSets)
            {
                var ruleSet = new HighlightingRuleSet { Name = string.IsNullOrEmpty(xshdRuleSet.Name) ? null : xshdRuleSet.Name };
                var options = RegexOptions.CultureInvariant | (xshdRuleSet.IgnoreCase == true ? RegexOptions.IgnoreCase : RegexOptions.None);
                foreach (var element in xshdRuleSet.Elements)
                {
                    switch (element)
                    {
                        case XshdKeywords keywords:
                            if (keywords.Words.Count > 0)
                            {
                                ruleSet.Rules.Add(new HighlightingRule
                                {
                                    Regex = new Regex(KeywordsPattern(keywords.Words), options),
                                    Color = Resolve(result, keywords.ColorReference, keywords, resolver)
                                });
                            }
                            break;
                        case XshdRule rule:
                            ruleSet.Rules.Add(new HighlightingRule
                            {
                                Regex = CreateRegex(rule, options),
                                Color = Resolve(result, rule.ColorReference, rule, resolver)
                            });
                            break;
                        default:
                            throw Invalid(element, "A " + element.GetType().Name + " is not supported in a rule set.");
                    }
                }
                if (ruleSet.Name == null)
                {
                    result.MainRuleSet = ruleSet;
                }
                else if (result.RuleSets.ContainsKey(ruleSet.Name))
                {
                    throw Invalid(xshdRuleSet, "The rule set '" + ruleSet.Name + "' is defined twice.");
                }
                else
                {
                    result.RuleSets.Add(ruleSet.Name, ruleSet);
                }
            }
            return result;
        }

        /// <summary>Whole words, longest first so a word is never cut short by its prefix.</summary>
        static string KeywordsPattern(IEnumerable<string> words)
        {
            var alternatives = words.Distinct().OrderByDescending(w => w.Length).Select(Regex.Escape);
            return @"\b(?>" + string.Join("|", alternatives) + @")\b";
        }

        static Regex CreateRegex(XshdRule rule, RegexOptions options)
        {
            try
            {
                return new Regex(rule.Regex ?? string.Empty, options);
            }
            catch (ArgumentException ex)
            {
                throw Invalid(rule, "Invalid regular expression: " + ex.Message);
            }
        }

        static HighlightingColor Resolve(LoadedHighlightingDefinition definition, XshdReference<XshdColor> reference,
            XshdElement user, IHighlightingDefinitionReferenceResolver resolver)
        {
            if (reference.InlineElement != null)
            {
                return ToColor(reference.InlineElement);
            }
            if (reference.ReferencedElement == null)
            {
                return null;
            }
            HighlightingColor color;
            if (reference.ReferencedDefinition == null)
            {
                definition.Colors.TryGetValue(reference.ReferencedElement, out color);
            }
            else
            {
                var other = resolver?.GetDefinition(reference.ReferencedDefinition);
                if (other == null)
                {
                    throw Invalid(user, "The highlighting definition '" + reference.ReferencedDefinition + "' is not known.");
                }
                color = other.GetNamedColor(reference.ReferencedElement);
            }
            if (color == null)
            {
                throw Invalid(user, "The color '" + reference.ReferencedElement + "' is not defined.");
            }
            return color;
        }

        static HighlightingColor ToColor(XshdColor color)
        {
            return new HighlightingColor
            {
                Name = color.Name,
                Foreground = color.Foreground,
                FontWeight = color.FontWeight,
                FontStyle = color.FontStyle
            };
        }

        static XshdColor ReadColor(XElement element)
        {
            var color = Positioned(new XshdColor { Name = (string)element.Attribute("name") }, element);
            color.Foreground = ReadBrush(element, "foreground");
            var weight = (string)element.Attribute("fontWeight");
            if (weight != null)
            {
                color.FontWeight = (FontWeight)new FontWeightConverter().ConvertFromInvariantString(weight);
            }
            var style = (string)element.Attribute("fontStyle");
            if (style != null)
            {
                color.FontStyle = (FontStyle)new FontStyleConverter().ConvertFromInvariantString(style);
            }
            return color;
        }

        static Brush ReadBrush(XElement element, string attribute)
        {
            var text = (string)element.Attribute(attribute);
            if (text == null)
            {
                return null;
            }
            try
            {
                var brush = (Brush)new BrushConverter().ConvertFromInvariantString(text);
                brush.Freeze();
                return brush;
            }
            catch (Exception ex) when (ex is FormatException || ex is NotSupportedException)
            {
                throw new HighlightingDefinitionInvalidException("Line " + Line(element) + ": invalid color '" + text + "'.", ex);
            }
        }

        static XshdRuleSet ReadRuleSet(XElement element)
        {
            var ruleSet = Positioned(new XshdRuleSet { Name = (string)element.Attribute("name") }, element);
            var ignoreCase = (string)element.Attribute("ignoreCase");
            if (ignoreCase != null)
            {
                ruleSet.IgnoreCase = XmlConvert.ToBoolean(ignoreCase);
            }
            foreach (var child in element.Elements())
            {
                switch (LocalName(child))
                {
                    case "Keywords":
                        var keywords = Positioned(new XshdKeywords { ColorReference = ReadColorReference(child) }, child);
                        foreach (var word in child.Elements())
                        {
                            if (LocalName(word) != "Word")
                            {
                                throw Unsupported(word);
                            }
                            keywords.Words.Add(word.Value);
                        }
                        ruleSet.Elements.Add(keywords);
                        break;
                    case "Rule":
                        ruleSet.Elements.Add(Positioned(new XshdRule { Regex = child.Value.Trim(), ColorReference = ReadColorReference(child) }, child));
                        break;
                    default:
                        throw Unsupported(child);
                }
            }
            return ruleSet;
        }

        /// <summary>color="Name" refers to this definition, color="Definition/Name" to another;
        /// with no color attribute the foreground etc. attributes make an inline colour.</summary>
        static XshdReference<XshdColor> ReadColorReference(XElement element)
        {
            var text = (string)element.Attribute("color");
            if (text != null)
            {
                int slash = text.LastIndexOf('/');
                return slash < 0
                    ? new XshdReference<XshdColor>(null, text)
                    : new XshdReference<XshdColor>(text.Substring(0, slash), text.Substring(slash + 1));
            }
            if (element.Attribute("foreground") != null
                || element.Attribute("fontWeight") != null || element.Attribute("fontStyle") != null)
            {
                return new XshdReference<XshdColor>(ReadColor(element));
            }
            return new XshdReference<XshdColor>();
        }

        static string LocalName(XElement element)
        {
            if (element.Name.NamespaceName != Namespace)
            {
                throw Unsupported(element);
            }
            return element.Name.LocalName;
        }

        static T Positioned<T>(T xshd, XElement element) where T : XshdElement
        {
            var info = (IXmlLineInfo)element;
            if (info.HasLineInfo())
            {
                xshd.LineNumber = info.LineNumber;
                xshd.ColumnNumber = info.LinePosition;
            }
            return xshd;
        }

        static string Line(XElement element)
        {
            var info = (IXmlLineInfo)element;
            return info.HasLineInfo() ? info.LineNumber.ToString(CultureInfo.InvariantCulture) : "?";
        }

        static HighlightingDefinitionInvalidException Unsupported(XElement element)
        {
            return new HighlightingDefinitionInvalidException("Line " + Line(element) + ": the element " + element.Name + " is not supported.");
        }

        static HighlightingDefinitionInvalidException Invalid(XshdElement element, string message)
        {
            return new HighlightingDefinitionInvalidException(
                (element.LineNumber > 0 ? "Line " + element.LineNumber.ToString(CultureInfo.InvariantCulture) + ": " : string.Empty) + message);
        }

        /// <summary>The definition HighlightingLoader.Load builds.</summary>
        sealed class LoadedHighlightingDefinition : IHighlightingDefinition
        {
            internal LoadedHighlightingDefinition(string name)
            {
                Name = name;
            }

            internal Dictionary<string, HighlightingColor> Colors { get; } = new Dictionary<string, HighlightingColor>();

            internal Dictionary<string, HighlightingRuleSet> RuleSets { get; } = new Dictionary<string, HighlightingRuleSet>();

            public string Name { get; }

            public HighlightingRuleSet MainRuleSet { get; internal set; }

            public IEnumerable<HighlightingColor> NamedHighlightingColors => Colors.Values;

            public HighlightingRuleSet GetNamedRuleSet(string name)
            {
                if (string.IsNullOrEmpty(name))
                {
                    return MainRuleSet;
                }
                return RuleSets.TryGetValue(name, out var ruleSet) ? ruleSet : null;
            }

            public HighlightingColor GetNamedColor(string name)
            {
                return name != null && Colors.TryGetValue(name, out var color) ? color : null;
            }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
