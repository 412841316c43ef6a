// Stands in for ICSharpCode.AvalonEdit.Highlighting: highlighting definitions (named colours, rule
// sets of regex rules), the interfaces to look them up and the HighlightingManager that registers
// them by name and file extension.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>A named look for highlighted text; null members leave the text's own look.</summary>
    public class HighlightingColor
    {
        public string Name { get; set; }

        public Brush Foreground { get; set; }

        public FontWeight? FontWeight { get; set; }

        public FontStyle? FontStyle { get; set; }
    }

    /// <summary>Text matching Regex gets Color.</summary>
    public class HighlightingRule
    {
        public Regex Regex { get; set; }

        public HighlightingColor Color { get; set; }
    }

    public class HighlightingRuleSet
    {
        public string Name { get; set; }

        public IList<HighlightingRule> Rules { get; } = new List<HighlightingRule>();
    }

    public interface IHighlightingDefinition
    {
        string Name { get; }

        /// <summary>The rule set a document starts in.</summary>
        HighlightingRuleSet MainRuleSet { get; }

        /// <summary>The named rule set, or null.</summary>
        HighlightingRuleSet GetNamedRuleSet(string name);

        /// <summary>The named colour, or null.</summary>
        HighlightingColor GetNamedColor(string name);

        IEnumerable<HighlightingColor> NamedHighlightingColors { get; }
    }

    /// <summary>Finds definitions by name, for references between definitions.</summary>
    public interface IHighlightingDefinitionReferenceResolver
    {
        /// <summary>The definition with the name, or null.</summary>
        IHighlightingDefinition GetDefinition(string name);
    }

    /// <summary>Thrown when a definition is malformed or refers to something that does not exist.</summary>
    [Serializable]
    public class HighlightingDefinitionInvalidException : Exception
    {
        public HighlightingDefinitionInvalidException(string message)
            : base(message)
        {
        }

        public HighlightingDefinitionInvalidException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>The registry of highlighting definitions, by name and by file extension.</summary>
    public class HighlightingManager : IHighlightingDefinitionReferenceResolver
    {
        readonly object _lock = new object();
        readonly Dictionary<string, IHighlightingDefinition> _byName = new Dictionary<string, IHighlightingDefinition>();
        readonly Dictionary<string, IHighlightingDefinition> _byExtension = new Dictionary<string, IHighlightingDefinition>(StringComparer.OrdinalIgnoreCase);

        public static HighlightingManager Instance { get; } = new HighlightingManager();

        /// <summary>Registers the definition under the name and for each extension (null: none);
        /// a later registration of the same name or extension replaces the earlier one.</summary>
        public void RegisterHighlighting(string name, string[] extensions, IHighlightingDefinition highlighting)
        {
            if (highlighting == null)
            {
                throw new ArgumentNullException(nameof(highlighting));
            }
            lock (_lock)
            {
                if (name != null)
                {
                    _byName[name] = highlighting;
                }
                if (extensions != null)
                {
                    foreach (var extension in extensions)
                    {
                        _byExtension[extension] = highlighting;
                    }
                }
            }
        }

        public IHighlightingDefinition GetDefinition(string name)
        {
            lock (_lock)
            {
                return name != null && _byName.TryGetValue(name, out var definition) ? definition : null;
            }
        }

        public IHighlightingDefinition GetDefinitionByExtension(string extension)
        {
            lock (_lock)
            {
                return extension != null && _byExtension.TryGetValue(extension, out var definition) ? definition : null;
            }
        }
    }
}
