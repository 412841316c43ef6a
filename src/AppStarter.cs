using System;

internal static class AppStarter
{
    /// <summary>
    /// WPF requires the UI thread to be single-threaded apartment.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        // The log configuration ships next to the program; it is loaded before anything logs.
        log4net.Config.XmlConfigurator.Configure(new System.IO.FileInfo(System.IO.Path.Combine(AppContext.BaseDirectory, "log4net.config")));
        Program.Main();
    }
}
