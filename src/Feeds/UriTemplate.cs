using System;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// A request address with named holes, e.g. "query?symbol={symbol}" or "query{?function,symbol}",
/// filled from a name-value collection by BindByName. Names match without regard to case and
/// values are escaped. A relative template is put after the base address; an absolute one is used
/// as it stands.
/// </summary>
public sealed class UriTemplate
{
    private static readonly Regex VariablePattern = new Regex(@"\{(\?)?([^{}]+)\}", RegexOptions.Compiled);

    private readonly string _template;

    public UriTemplate(string template)
    {
        _template = template ?? string.Empty;
    }

    public override string ToString() => _template;

    /// <summary>
    /// Fills the holes: a path hole with no value drops its segment, a query pair whose value is
    /// missing is left out, and "{?a,b}" becomes "?a=..&amp;b=.." for the names that have values.
    /// </summary>
    public Uri BindByName(Uri baseAddress, NameValueCollection parameters)
    {
        int queryStart = _template.IndexOf('?');
        int expansionStart = _template.IndexOf("{?", StringComparison.Ordinal);
        if (expansionStart >= 0 && expansionStart < queryStart + 1)
        {
            queryStart = expansionStart;
        }

        string path = queryStart < 0 ? _template : _template.Substring(0, queryStart);
        string query = queryStart < 0 ? string.Empty : _template.Substring(queryStart);

        string boundPath = VariablePattern.Replace(path, match =>
        {
            string value = parameters?[match.Groups[2].Value];
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        });
        if (!boundPath.Contains("://"))
        {
            boundPath = boundPath.Replace("//", "/").TrimStart('/');
        }

        string boundQuery = BindQuery(query, parameters);

        if (Uri.TryCreate(boundPath + boundQuery, UriKind.Absolute, out Uri absolute) && absolute.Scheme != "file")
        {
            return absolute;
        }

        string baseText = baseAddress.AbsoluteUri;
        if (boundPath.Length > 0)
        {
            baseText = baseText.TrimEnd('/') + "/" + boundPath;
        }
        else if (baseAddress.AbsolutePath.Length > 1)
        {
            baseText = baseText.TrimEnd('/');
        }
        return new Uri(baseText + boundQuery);
    }

    private static string BindQuery(string query, NameValueCollection parameters)
    {
        if (query.Length == 0)
        {
            return string.Empty;
        }

        StringBuilder builder = new StringBuilder();
        foreach (string part in SplitQuery(query))
        {
            Match expansion = VariablePattern.Match(part);
            if (expansion.Success && expansion.Groups[1].Success)
            {
                foreach (string name in expansion.Groups[2].Value.Split(','))
                {
                    string value = parameters?[name.Trim()];
                    if (value != null)
                    {
                        Append(builder, name.Trim() + "=" + Uri.EscapeDataString(value));
                    }
                }
                continue;
            }

            bool missing = false;
            string bound = VariablePattern.Replace(part, match =>
            {
                string value = parameters?[match.Groups[2].Value];
                missing |= value == null;
                return value == null ? string.Empty : Uri.EscapeDataString(value);
            });
            if (!missing)
            {
                Append(builder, bound);
            }
        }
        return builder.ToString();
    }

    /// <summary>
    /// Splits "?a={a}&amp;b=1{?c,d}" into "a={a}", "b=1" and "{?c,d}".
    /// </summary>
    private static string[] SplitQuery(string query)
    {
        string text = query.StartsWith("?", StringComparison.Ordinal) ? query.Substring(1) : query;
        text = text.Replace("{?", "&{?");
        return text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
    }

    private static void Append(StringBuilder builder, string pair)
    {
        builder.Append(builder.Length == 0 ? '?' : '&').Append(pair);
    }
}
