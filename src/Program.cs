using System;
using System.Windows;
using Views;

internal sealed class Program
{
    [STAThread]
    internal static void Main()
    {
        // The guard is disposed only after Run returns, so it is held for the whole application
        // lifetime.
        using (SingleInstanceGuard guard = new SingleInstanceGuard(ResourceStrings.Lookup(-467480993)))
        {
            // Zero timeout: a second copy does not wait for the first to exit. It shows a message
            // and returns.
            if (!guard.TryAcquire(TimeSpan.Zero))
            {
                MessageBox.Show(ResourceStrings.Lookup(-467481080), ResourceStrings.Lookup(-467481034), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            MainApplication application = new MainApplication();
            application.InitializeComponent();
            application.Run();
        }
    }
}
