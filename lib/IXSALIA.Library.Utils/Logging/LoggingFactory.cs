/*
 * Hands out loggers named after a type; each one formats a timestamped entry per call and appends
 * it to a single log file under the common application data folder. The file path and the lock are
 * static, so every logger in the process writes to the same file and no two writes interleave. I/O
 * and access failures while writing are swallowed, so a failed log entry never reaches the caller.
 */
using System;
using System.IO;

namespace IXSALIA.Library.Utils.Logging
{
    public static class LoggingFactory
    {
        public static ILogger CreateLogger<T>()
        {
            return CreateLogger(typeof(T));
        }

        public static ILogger CreateLogger(Type type)
        {
            // The type's full, namespace-qualified name is printed in each entry as the logger
            // name.
            return new FileLogger(type.FullName);
        }

        /// <summary>
        /// Appends one line per message to the tool's log file; all loggers share the file, so the
        /// writes are serialized.
        /// </summary>
        private class FileLogger : ILogger
        {
            private static readonly object fileLock = new object();

            private static readonly string loggingPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Timemaster", "Timemaster WEB", "Configuration Tool", "Logs", "ConfigurationTool.log");

            private readonly string name;

            public FileLogger(string name)
            {
                this.name = name;
            }

            public void Debug(string message) => Write("DEBUG", message, null);

            public void Info(string message) => Write("INFO", message, null);

            public void Info(string message, Exception exception) => Write("INFO", message, exception);

            public void Warn(string message) => Write("WARN", message, null);

            public void Warn(string message, Exception exception) => Write("WARN", message, exception);

            public void Error(string message) => Write("ERROR", message, null);

            public void Error(string message, Exception exception) => Write("ERROR", message, exception);

            public string GetLoggingPath() => loggingPath;

            private void Write(string level, string message, Exception exception)
            {
                // The entry holds the timestamp, the level, the logger name and the message. When
                // an exception is passed, its ToString follows after a space. That text can span
                // several lines, so one entry is not always one line.
                string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {name} - {message}{(exception == null ? "" : " " + exception)}{Environment.NewLine}";

                lock (fileLock)
                {
                    try
                    {
                        // The folder is created on every write, so logging still works after it is
                        // deleted. CreateDirectory does nothing when the folder already exists.
                        Directory.CreateDirectory(Path.GetDirectoryName(loggingPath));
                        File.AppendAllText(loggingPath, line);
                    }
                    catch (IOException)
                    {
                        // a log line that cannot be written must not stop the tool
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // same as above
                    }
                }
            }
        }
    }
}
