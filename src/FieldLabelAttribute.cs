using System;

/// <summary>
/// AllowMultiple lets one property carry several labels. GetCustomAttributes returns them all.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
public sealed class FieldLabelAttribute : Attribute
{
    private readonly string _label;

    public FieldLabelAttribute(string label)
    {
        _label = label;
    }

    public string GetLabel()
    {
        return _label;
    }
}
