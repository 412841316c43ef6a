/*
 * Registers a syntax highlighter named Jint with AvalonEdit's global HighlightingManager, built
 * from an embedded XSHD resource plus extra keywords supplied by the caller.
 */
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PortfolioManager.AvalonEdit.Highlighting
{
    public static class ResourceHelper
    {
        public static void RegisterJintHighlighter(params string[] additionGlobalFunctions)
        {
            // The name must match the embedded resource exactly; it is formed from this class's
            // namespace and the file name.
            string resourceName = typeof(ResourceHelper).Namespace + ".JintHighlighting.xshd";

            using (var xmlTextReader = new XmlTextReader(typeof(ResourceHelper).Assembly.GetManifestResourceStream(resourceName)))
            {
                XshdSyntaxDefinition xshd = HighlightingLoader.LoadXshd(xmlTextReader);
                // Keywords are added to the XSHD model before Load, because Load turns the model
                // into the definition that gets registered.
                AddXshdRuleSet(xshd, "ValidationBeep_Green", additionGlobalFunctions);
                IHighlightingDefinition highlightingDefinition = HighlightingLoader.Load(xshd, HighlightingManager.Instance);
                HighlightingManager.Instance.RegisterHighlighting("Jint", null, highlightingDefinition);
            }
        }

        private static void AddXshdRuleSet(XshdSyntaxDefinition xshd, string resource, IEnumerable<string> words)
        {
            XshdKeywords keywords = new XshdKeywords();
            keywords.ColorReference = new XshdReference<XshdColor>(null, resource);

            foreach (string word in words)
            {
                keywords.Words.Add(word);
            }

            // In XSHD the unnamed rule set is the main one; First throws InvalidOperationException
            // if there is none. With no words passed, an empty keyword element is still added.
            xshd.Elements.OfType<XshdRuleSet>().Where(e => string.IsNullOrEmpty(e.Name)).First().Elements.Add(keywords);
        }
    }
}
