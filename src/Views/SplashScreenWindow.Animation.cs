using System.Windows.Media.Animation;

namespace Views
{
    public sealed partial class SplashScreenWindow
    {
        /// <summary>
        /// The fade-out storyboard. The XAML names it inside the window's resources, where the
        /// markup compiler makes no field for a name, so it is found by its resource key.
        /// </summary>
        private Storyboard closingAnimation => (Storyboard)Resources["ClosingAnimation"];
    }
}
