using System;
using System.IO;
using log4net.Config;
using Xunit;

namespace PortfolioManager.Tests.Startup
{
    public class LogConfigurationTests
    {
        [Fact]
        public void TheShippedConfigurationWritesTheProgramsLogToAFileInItsFolderThatLogFileTailReads()
        {
            // As AppStarter.Main loads it, before anything logs.
            XmlConfigurator.Configure(new FileInfo(Path.Combine(AppContext.BaseDirectory, "log4net.config")));
            new LogFileNameFormatter().LogInfo("started");

            Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "PortfolioManager.log")));
            // The line's format is hidden, so it carries the format's marker.
            Assert.Contains(ResourceStrings.Lookup(-467505205), LogFileTail.ReadFileAppenderHead(typeof(LogFileNameFormatter).FullName, int.MaxValue));
        }
    }
}
