using System;

/// <summary>
/// Names the command that opens a window (for example "SetupParameters" for the parameter tree).
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public sealed class CommandNameAttribute : Attribute
{
    private readonly string name;

    public CommandNameAttribute(string name)
    {
        this.name = name;
    }

    public string Name
    {
        get { return name; }
    }
}
