/*
 * Holds the parts of a WPF binding (an element-name source list, a binding mode, a path and a
 * string format) and renders them as a XAML {Binding ...} markup string in BuildMarkup.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;


public sealed class BindingMarkup
{
    private readonly NonBlankStringList _Source;
    private BindingMode _BindingMode;
    private string _BindingPath;
    private string _StringFormat;

    public BindingMarkup(NonBlankStringList source)
    {
        _Source = source;
        // These defaults leave mode as Default and path and format empty, so BuildMarkup emits
        // only ElementName and Mode until the setters are called.
        SetMode(BindingMode.Default);
        SetPath(string.Empty);
        SetStringFormat(string.Empty);
    }

    public NonBlankStringList GetSource()
    {
        return _Source;
    }
    public BindingMode GetMode()
    {
        return _BindingMode;
    }

    public void SetMode(BindingMode bindingMode)
    {
        _BindingMode = bindingMode;
    }

    public string GetPath()
    {
        return _BindingPath;
    }

    public void SetPath(string path)
    {
        _BindingPath = path;
    }

    public string GetStringFormat()
    {
        return _StringFormat;
    }

    public void SetStringFormat(string format)
    {
        _StringFormat = format;
    }

    /// <summary>
    /// Example: with ElementName rendering as txt, mode TwoWay and path Value, the output is
    /// {Binding ElementName=txt, Mode=TwoWay, Path=Value}. The doubled brace in the format
    /// string emits one literal brace.
    /// </summary>
    public string BuildMarkup()
    {
        System.Text.StringBuilder bldr = new System.Text.StringBuilder();
        bldr.AppendFormat("{{Binding ElementName={0}, Mode={1}", GetSource().JoinItems(), GetMode());

        if (!string.IsNullOrEmpty(GetStringFormat()))
            bldr.AppendFormat(", StringFormat={0}", System.Security.SecurityElement.Escape(GetStringFormat()));

        // A whitespace-only path is treated like an empty one and omitted, unlike the format check
        // above, which keeps whitespace.
        if (!string.IsNullOrWhiteSpace(GetPath()))
            bldr.AppendFormat(", Path={0}", System.Security.SecurityElement.Escape(GetPath()));

        bldr.Append('}');

        return bldr.ToString();

    }




}
