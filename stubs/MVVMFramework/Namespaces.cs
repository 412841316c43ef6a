// Stand-in for MVVMFramework. Views/MessageView.cs and Views/NotifyingWindow.cs import
// MVVMFramework.MVVMTemplates and MVVMFramework.ViewModels but use no type from them (the names
// they need are the program's own), so each namespace only has to exist.

namespace MVVMFramework.MVVMTemplates
{
    /// <summary>Keeps the namespace in being; the program uses no member of it.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace MVVMFramework.ViewModels
{
    /// <summary>Keeps the namespace in being; the program uses no member of it.</summary>
    public static class NamespaceMarker
    {
    }
}
