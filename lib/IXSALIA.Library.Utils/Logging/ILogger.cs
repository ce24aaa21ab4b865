using System;

namespace IXSALIA.Library.Utils.Logging
{
    public interface ILogger
    {
        void Debug(string message);

        void Info(string message);

        void Info(string message, Exception exception);

        void Warn(string message);

        void Warn(string message, Exception exception);

        void Error(string message);

        void Error(string message, Exception exception);

        /// <summary>
        /// Path of the file the lines are written to.
        /// </summary>
        string GetLoggingPath();
    }
}
