// Stand-in for DevExpress.Xpf.Core.DXWindow and ThemedWindow: the program's themed window bases.
// Here they are plain WPF windows; theming is not reproduced.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    /// <summary>A window; everything it does is WPF's Window.</summary>
    public class DXWindow : Window
    {
    }

    /// <summary>A window; everything it does is WPF's Window.</summary>
    public class ThemedWindow : Window
    {
    }
}
