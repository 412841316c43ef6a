using System;
using System.IO;
using System.Reflection;

// Stands in for the obfuscator runtime: the part of DelegateFactory that loads the hidden code and
// calls it by its key (the rest of the class is in Fasterflect.Emit.cs). The hidden code is not
// part of this program and nothing here decodes it: a load loads nothing, and a call of hidden
// code by its key throws HiddenCodeException.
internal sealed partial class DelegateFactory
{
    /// <summary>
    /// The return type of a member that returns nothing, for constructors and void methods.
    /// </summary>
    internal static readonly System.Type VoidType = typeof(void);

    /// <summary>
    /// Loads the hidden code from the stream. There is none, so nothing is loaded.
    /// </summary>
    public void Load(Stream stream, string password, object options)
    {
    }

    /// <summary>
    /// The module that owns the forwarders built for hidden code.
    /// </summary>
    internal Module GetForwarderModule(int size, bool skipVisibility)
    {
        return typeof(DelegateFactory).Module;
    }

    public object Invoke(Stream stream, string key, object[] arguments)
    {
        throw new HiddenCodeException(key);
    }

    public object InvokeFunction(Stream stream, string key, object[] arguments)
    {
        throw new HiddenCodeException(key);
    }

    public object InvokeFunction(Stream stream, string key, object[] arguments, System.Type[] typeArguments, object target, object options)
    {
        throw new HiddenCodeException(key);
    }

    public void InvokeAction(Stream stream, string key, object[] arguments)
    {
        throw new HiddenCodeException(key);
    }

    public void InvokeGeneric(Stream stream, string key, object[] arguments, System.Type[] typeArguments, object target, object options)
    {
        throw new HiddenCodeException(key);
    }

    public void Execute(Stream stream, string key, object[] arguments)
    {
        throw new HiddenCodeException(key);
    }

    public void Run(Stream stream, string key, object[] arguments)
    {
        throw new HiddenCodeException(key);
    }

    public object gli(Stream stream, string key, object[] arguments)
    {
        throw new HiddenCodeException(key);
    }

    public void gmi(Stream stream, string key, object[] arguments)
    {
        throw new HiddenCodeException(key);
    }
}

/// <summary>
/// Stands in for the obfuscator runtime: thrown when the program calls code that the obfuscator
/// hid and that this build does not hold.
/// </summary>
internal sealed class HiddenCodeException : NotSupportedException
{
    public HiddenCodeException(string key)
        : base("The code behind key \"" + key + "\" is hidden in the obfuscator's runtime and is not part of this program.")
    {
        Key = key;
    }

    public string Key { get; }
}
