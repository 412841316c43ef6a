// Stands in for OpenScraping's StructuredDataExtractor, written from the program's two configs.
// Extract reads a page (HTML, through HtmlAgilityPack) or a JSON text and returns a JObject with
// one entry per field of the config. Two config forms are understood:
//  - typed fields: { type: 'Collection', sourceType: 'InnerJson', selector: <json path>,
//    children: [ { type: 'Text', jpath: <path>, template: '{name}' } ] } gives an array with one
//    object per selected token, each holding "children": one object per item with the named texts;
//  - underscore fields: _selector (CSS on HTML), _follow (a path into JSON, or the text of an HTML
//    node), _transform (a pipe of regex_replace({_look_for, _replace_with}), read_as_json,
//    get_index(n)); other names are sub-fields. A field written as [ { .. } ] or having a
//    _selector gives every match, one written as { .. } otherwise the first. Names starting with '_' that are not listed are ignored.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenScraping.Config;

namespace OpenScraping
{
    public sealed class StructuredDataExtractor
    {
        private readonly StructuredDataConfig _config;

        public StructuredDataExtractor(StructuredDataConfig config)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
        }

        public JContainer Extract(string content)
        {
            object context = ReadContent(content ?? string.Empty);
            return ExtractObject(_config.Root, context);
        }

        private static object ReadContent(string content)
        {
            string trimmed = content.TrimStart();
            if (trimmed.StartsWith("{", StringComparison.Ordinal) || trimmed.StartsWith("[", StringComparison.Ordinal))
            {
                JToken json = TryParseJson(trimmed);
                if (json != null)
                {
                    return json;
                }
            }
            HtmlDocument document = new HtmlDocument();
            document.LoadHtml(content);
            return document.DocumentNode;
        }

        private static JObject ExtractObject(JObject config, object context)
        {
            JObject result = new JObject();
            foreach (JProperty field in config.Properties())
            {
                if (field.Name.StartsWith("_", StringComparison.Ordinal))
                {
                    continue;
                }
                result[field.Name] = ExtractField(field.Value, context);
            }
            return result;
        }

        private static JToken ExtractField(JToken fieldConfig, object context)
        {
            if (fieldConfig is JArray list)
            {
                JArray all = new JArray();
                foreach (JObject item in list.OfType<JObject>())
                {
                    foreach (JToken value in ExtractMatches(item, context))
                    {
                        all.Add(value ?? JValue.CreateNull());
                    }
                }
                return all;
            }
            if (fieldConfig is JObject single)
            {
                if (single["type"] != null)
                {
                    return ExtractTyped(single, context);
                }
                if (single["_selector"] != null)
                {
                    return new JArray(ExtractMatches(single, context));
                }
                return ExtractMatches(single, context).FirstOrDefault() ?? JValue.CreateNull();
            }
            // A plain string is a CSS selector whose first match gives the text.
            if (context is HtmlNode node)
            {
                HtmlNode match = Select(node, fieldConfig.ToString()).FirstOrDefault();
                return match == null ? JValue.CreateNull() : new JValue(HtmlEntity.DeEntitize(match.InnerText).Trim());
            }
            return JValue.CreateNull();
        }

        private static IEnumerable<JToken> ExtractMatches(JObject config, object context)
        {
            IEnumerable<object> nodes = new[] { context };
            string selector = (string)config["_selector"];
            if (selector != null)
            {
                nodes = context is HtmlNode html ? Select(html, selector).Cast<object>() : Enumerable.Empty<object>();
            }
            string follow = (string)config["_follow"];
            if (follow != null)
            {
                nodes = nodes.SelectMany(n => Follow(n, follow));
            }
            string transform = (string)config["_transform"];
            bool hasFields = config.Properties().Any(p => !p.Name.StartsWith("_", StringComparison.Ordinal));

            foreach (object node in nodes)
            {
                object value = transform == null ? node : Transform(AsToken(node), transform);
                if (value == null)
                {
                    continue;
                }
                yield return hasFields ? ExtractObject(config, value) : AsToken(value);
            }
        }

        private static JToken ExtractTyped(JObject config, object context)
        {
            string type = (string)config["type"];
            JToken source = context as JToken;
            if (source == null && context is HtmlNode html)
            {
                source = TryParseJson(html.InnerText);
            }
            if (string.Equals(type, "Collection", StringComparison.OrdinalIgnoreCase))
            {
                JArray result = new JArray();
                if (source == null)
                {
                    return result;
                }
                string selector = (string)config["selector"] ?? (string)config["jpath"];
                IEnumerable<JToken> selected = selector == null ? new[] { source } : SelectTokens(source, selector);
                JArray children = config["children"] as JArray ?? new JArray();
                foreach (JToken token in selected)
                {
                    JArray rows = new JArray();
                    IEnumerable<JToken> items = token is JArray array ? (IEnumerable<JToken>)array : new[] { token };
                    foreach (JToken item in items)
                    {
                        JObject row = new JObject();
                        foreach (JObject child in children.OfType<JObject>())
                        {
                            string name = (string)child["name"] ?? (string)child["jpath"] ?? (string)child["selector"];
                            row[name] = ExtractTyped(child, item);
                        }
                        rows.Add(row);
                    }
                    result.Add(new JObject { ["children"] = rows });
                }
                return result;
            }

            // Text: the value at the path, then the template with its {names} filled from the item.
            if (source == null)
            {
                return JValue.CreateNull();
            }
            string path = (string)config["jpath"] ?? (string)config["selector"];
            JToken value = path == null ? source : SelectTokens(source, path).FirstOrDefault();
            string template = (string)config["template"];
            if (template != null)
            {
                return new JValue(Regex.Replace(template, @"\{([^{}]+)\}", m =>
                {
                    JToken part = source is JObject ? SelectTokens(source, m.Groups[1].Value).FirstOrDefault() : value;
                    return part == null ? string.Empty : TextOf(part);
                }));
            }
            return value == null ? JValue.CreateNull() : new JValue(TextOf(value));
        }

        private static IEnumerable<object> Follow(object node, string path)
        {
            if (node is HtmlNode html)
            {
                string attribute = html.GetAttributeValue(path, null);
                return new object[] { new JValue(attribute ?? html.InnerText) };
            }
            if (node is JToken token)
            {
                return SelectTokens(token, path).Cast<object>();
            }
            return Enumerable.Empty<object>();
        }

        private static IEnumerable<JToken> SelectTokens(JToken token, string path)
        {
            try
            {
                return token.SelectTokens(path).ToList();
            }
            catch (JsonException)
            {
                return Enumerable.Empty<JToken>();
            }
        }

        private static JToken AsToken(object value)
        {
            if (value is JToken token)
            {
                return token;
            }
            if (value is HtmlNode node)
            {
                return new JValue(HtmlEntity.DeEntitize(node.InnerText).Trim());
            }
            return value == null ? null : new JValue(value.ToString());
        }

        private static string TextOf(JToken token) => token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);

        /// <summary>
        /// Runs the steps of "a | b(..) | c" in turn; a step that fails gives null (no match).
        /// </summary>
        private static JToken Transform(JToken value, string pipeline)
        {
            foreach (string step in SplitPipeline(pipeline))
            {
                if (value == null)
                {
                    return null;
                }
                Match call = Regex.Match(step, @"^\s*(\w+)\s*(?:\((.*)\))?\s*$", RegexOptions.Singleline);
                if (!call.Success)
                {
                    continue;
                }
                string name = call.Groups[1].Value;
                string arguments = call.Groups[2].Value;
                switch (name)
                {
                    case "regex_replace":
                        {
                            JObject options = new RelaxedJsonReader(arguments).ReadValue() as JObject;
                            string pattern = ((string)options?["_look_for"]) ?? string.Empty;
                            if (pattern.Length > 1 && pattern.StartsWith("/", StringComparison.Ordinal) && pattern.EndsWith("/", StringComparison.Ordinal))
                            {
                                pattern = pattern.Substring(1, pattern.Length - 2);
                            }
                            string replacement = ((string)options?["_replace_with"]) ?? string.Empty;
                            value = new JValue(Regex.Replace(TextOf(value), pattern, replacement, RegexOptions.Singleline));
                            break;
                        }
                    case "read_as_json":
                        value = TryParseJson(TextOf(value));
                        break;
                    case "get_index":
                        {
                            int index = int.Parse(arguments.Trim());
                            value = value is JArray array && index < array.Count ? array[index] : null;
                            break;
                        }
                    case "trim":
                        value = new JValue(TextOf(value).Trim());
                        break;
                    default:
                        // A field name at the head of the pipe ("streamStr | ...") names the value
                        // already followed.
                        break;
                }
            }
            return value;
        }

        private static IEnumerable<string> SplitPipeline(string pipeline)
        {
            StringBuilder current = new StringBuilder();
            int depth = 0;
            char quote = '\0';
            foreach (char c in pipeline)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == '(' || c == '{' || c == '[')
                {
                    depth++;
                }
                else if (c == ')' || c == '}' || c == ']')
                {
                    depth--;
                }
                else if (c == '|' && depth == 0)
                {
                    yield return current.ToString();
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            yield return current.ToString();
        }

        private static JToken TryParseJson(string text)
        {
            try
            {
                return JToken.Parse(text);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static IEnumerable<HtmlNode> Select(HtmlNode root, string css)
        {
            return root.SelectNodes(CssToXPath(css)) ?? Enumerable.Empty<HtmlNode>();
        }

        /// <summary>
        /// Turns a simple CSS selector (tag, #id, .class, [attr], [attr=value], descendants split
        /// by spaces) into XPath.
        /// </summary>
        internal static string CssToXPath(string css)
        {
            StringBuilder xpath = new StringBuilder();
            foreach (Match part in Regex.Matches(css.Trim(), @"(?:[^\s\[]+|\[[^\]]*\])+"))
            {
                Match simple = Regex.Match(part.Value, @"^(?<tag>[\w*-]+)?(?<rest>.*)$");
                xpath.Append("//").Append(simple.Groups["tag"].Success ? simple.Groups["tag"].Value : "*");
                foreach (Match filter in Regex.Matches(simple.Groups["rest"].Value, @"#(?<id>[\w-]+)|\.(?<class>[\w-]+)|\[(?<attr>[\w-]+)(?:=(?<q>['""]?)(?<value>[^\]'""]*)\k<q>)?\]"))
                {
                    if (filter.Groups["id"].Success)
                    {
                        xpath.Append("[@id='").Append(filter.Groups["id"].Value).Append("']");
                    }
                    else if (filter.Groups["class"].Success)
                    {
                        xpath.Append("[contains(concat(' ', normalize-space(@class), ' '), ' ").Append(filter.Groups["class"].Value).Append(" ')]");
                    }
                    else if (filter.Groups["value"].Success)
                    {
                        xpath.Append("[@").Append(filter.Groups["attr"].Value).Append("='").Append(filter.Groups["value"].Value).Append("']");
                    }
                    else
                    {
                        xpath.Append("[@").Append(filter.Groups["attr"].Value).Append("]");
                    }
                }
            }
            return xpath.ToString();
        }
    }
}
