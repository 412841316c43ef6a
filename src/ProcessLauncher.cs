using System.Diagnostics;

/// <summary>Provides utility methods for processes.</summary>
public sealed class ProcessLauncher
{
   /// <summary>
   /// Starts a process for <paramref name="value"/> inserted into a predefined format.
   /// </summary>
   /// <param name="value"></param>
   public static void OpenFormatted(string value)
   {
      Process.Start(string.Format(ResourceStrings.Lookup(-467658087), value));
   }

   /// <summary>
   /// Starts a process for <paramref name="url"/>.
   /// </summary>
   /// <param name="url"></param>
   public static void StartProcess(string url)
   {
      Process.Start(url);
   }
}
