using System;

internal static class AppStarter
{
    /// <summary>
    /// WPF requires the UI thread to be single-threaded apartment.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        Program.Main();
    }
}
