using System;

/// <summary>
/// Static helpers the windows call by this name. This piece holds what the window base
/// (LoggedDxWindow) asks for: the class name its log lines carry.
/// </summary>
public static partial class ArgumentValidator
{
    /// <summary>
    /// The name of the window class, for the log lines of its creation, load, close and unload;
    /// false when the type gives none, so the caller falls back to its own name.
    /// </summary>
    public static bool TryExtractClassName(Type type, out string className)
    {
        className = type == null ? null : type.Name;
        return !string.IsNullOrEmpty(className);
    }
}
