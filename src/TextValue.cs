using System;

/// <summary>
/// Typed value holding a text
/// </summary>
internal sealed class TextValue : TypedValue
{
    private string _text;

    public TextValue()
        : base(ValueTypeCode.Text)
    {
    }

    /// <summary>
    /// Gets the text
    /// </summary>
    public string GetText()
    {
        return this._text;
    }

    /// <summary>
    /// Sets the text
    /// </summary>
    /// <param name="text">The new text</param>
    public void SetText(string text)
    {
        this._text = text;
    }

    public override object GetValue()
    {
        return GetText();
    }

    public override void SetValue(object value)
    {
        // Throws InvalidCastException for anything that is not a string. Null passes the cast.
        SetText((string)value);
    }

    /// <summary>
    /// Takes the value type and the value of another typed value
    /// </summary>
    /// <param name="other">Typed value to take the value from</param>
    /// <returns>This instance</returns>
    public override TypedValue Combine(TypedValue other)
    {
        SetValueType(other.GetValueType());

        switch (other.GetTypeCode())
        {
            case 2:
                SetText(((TextValue)other).GetText());
                break;
            case 8:
                SetText((string)((DecimalNumber)other).GetFormattedValue());
                break;
            default:
                // Any other type code throws, but the value type has already been copied by then.
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    /// <summary>
    /// Creates a copy of this value
    /// </summary>
    /// <returns>The copy</returns>
    public override TypedValue Clone()
    {
        var clone = new TextValue();
        clone.SetText(this._text);
        clone.SetValueType(GetValueType());
        return clone;
    }
}
