using System;

/// <summary>
/// Names the screen a window or view class shows; the name is the view's key, independent of the
/// class name.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public sealed class ViewNameAttribute : Attribute
{
    private readonly string name;

    public ViewNameAttribute(string name)
    {
        this.name = name;
    }

    public string Name
    {
        get { return name; }
    }
}
