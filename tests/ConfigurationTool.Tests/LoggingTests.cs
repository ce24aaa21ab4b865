/*
 * Writes one error through a logger from LoggingFactory and checks that a single line in the file
 * named by GetLoggingPath holds the message, the level, the category type and the exception text.
 */
using System;
using System.IO;
using IXSALIA.Library.Utils.Logging;
using Xunit;

namespace ConfigurationTool.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void LoggerLinesLandInTheFileGetLoggingPathNames()
        {
            var logger = LoggingFactory.CreateLogger<LoggingTests>();
            // A fresh GUID marks this run's line, because the log file may already hold lines from
            // earlier runs.
            string marker = Guid.NewGuid().ToString();

            logger.Error(marker, new InvalidOperationException("broken"));

            string[] lines = File.ReadAllLines(logger.GetLoggingPath());
            Assert.Contains(lines, line => line.Contains(marker) && line.Contains("ERROR") && line.Contains(typeof(LoggingTests).FullName) && line.Contains("broken"));
        }
    }
}
