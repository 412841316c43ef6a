using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// Initializes the program's modules at start-up: runs the module initializer of each module of
/// the program's assembly, once, before the settings and the database are touched. A module without
/// an initializer has nothing to run.
/// </summary>
internal static class ModuleRegistry
{
    public static void Initialize()
    {
        foreach (Module module in typeof(ModuleRegistry).Assembly.GetModules())
        {
            RuntimeHelpers.RunModuleConstructor(module.ModuleHandle);
        }
    }
}
