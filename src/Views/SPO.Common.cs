/*
 * Static application constants, plus the version string read once from the entry assembly's name.
 */
using System;
using System.Reflection;

namespace Views
{
    static public class AppInfo
    {
        public const string ProductName = "Stock Portfolio Organizer";
        public const string Copyright = "© 2016 John Sample";

        private static readonly string version;

        /// <summary>
        /// Runs once, before Version is first read.
        /// </summary>
        static AppInfo()
        {
            version = Assembly.GetEntryAssembly().GetName().Version.ToString();
        }
        public static string Version
        {
            get { return version; }
        }

        public const string WebsiteUrl = "https://www.vendor.example";
    }
}
