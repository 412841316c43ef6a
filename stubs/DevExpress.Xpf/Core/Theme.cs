// Stand-in for DevExpress.Xpf.Core.ApplicationThemeHelper and BestFitMode. The theme machinery is
// not reproduced: the chosen theme name is kept so the program can set and read it, and the
// controls keep WPF's own look.

namespace DevExpress.Xpf.Core
{
    public static class ApplicationThemeHelper
    {
        private static string _applicationThemeName;

        /// <summary>The theme the program asks for.</summary>
        public static string ApplicationThemeName
        {
            get => _applicationThemeName;
            set => _applicationThemeName = value;
        }

        /// <summary>The theme name last made current by UpdateApplicationThemeName.</summary>
        public static string AppliedThemeName { get; private set; }

        /// <summary>Makes the requested theme name the current one.</summary>
        public static void UpdateApplicationThemeName()
        {
            AppliedThemeName = _applicationThemeName;
        }
    }

    /// <summary>How a grid view measures cells when it fits column widths to their content.</summary>
    public enum BestFitMode
    {
        Default,
        AllRows,
        VisibleRows,
        DistinctValues,
        Smart,
    }
}
