/*
 * A splash window that reports progress through its progress bar and closes itself only after its
 * closing animation finishes. CloseSplashScreen starts the animation, and the Completed handler
 * then detaches itself and closes the window.
 */
using System;
using System.Windows;

namespace Views
{
    /// <summary>
    /// Interaction logic for SplashScreenWindow.xaml
    /// </summary>
    public sealed partial class SplashScreenWindow : Window, DevExpress.Xpf.Core.ISplashScreen
    {
        public SplashScreenWindow()
        {
            InitializeComponent();

            closingAnimation.Completed += ClosingAnimation_Completed;
        }

        public void Progress(double value)
        {
            progressBar.Value = value;
        }

        public void CloseSplashScreen()
        {
            closingAnimation.Begin(this);
        }

        public void SetProgressState(bool isIndeterminate)
        {
            progressBar.IsIndeterminate = isIndeterminate;
        }

        private void ClosingAnimation_Completed(object sender, EventArgs e)
        {
            // The handler detaches itself before closing, so it runs once for this subscription.
            closingAnimation.Completed -= ClosingAnimation_Completed;
            Close();
        }
    }
}
