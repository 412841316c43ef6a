using System.Reflection;

/// <summary>
/// One overload the formula engine may call: the method it stands for.
/// </summary>
internal sealed class MethodDescriptor
{
    private readonly MethodBase method;

    public MethodDescriptor(MethodBase method)
    {
        this.method = method;
    }

    public MethodBase GetMethod() => method;
}
