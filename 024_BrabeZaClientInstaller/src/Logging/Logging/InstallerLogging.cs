/*
 * Sends all Common.Logging output to one file under ProgramData. Configure replaces the global
 * adapter, and the adapter creates a FileLogger for each logger name. Every FileLogger formats its
 * line with the base class, then appends it to the same path. A lock shared by all of them
 * serializes the appends within the process.
 */
using System;
using System.IO;
using System.Text;
using Common.Logging;
using Common.Logging.Simple;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Installer.Logging.Logging
{
    /// <summary>
    /// Sends the installer's log to a file in the engine's log folder (ProgramData\v4\log), so the
    /// program's output stays what the verbs print.
    /// </summary>
    public static class InstallerLogging
    {
        public static readonly DiskLocation LogFile = new DiskLocation(DiskArea.ProgramData, @"v4\log", "BrabeZa-Installer.log");

        public static void Configure()
        {
            LogManager.Adapter = new FileLoggerFactoryAdapter(LogFile.ToString());
        }

        private class FileLoggerFactoryAdapter : AbstractSimpleLoggerFactoryAdapter
        {
            private readonly string _path;

            public FileLoggerFactoryAdapter(string path)
                : base(LogLevel.Info, true, true, true, "yyyy-MM-dd HH:mm:ss.fff")
            {
                _path = path;
            }

            protected override ILog CreateLogger(string name, LogLevel level, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat)
            {
                return new FileLogger(_path, name, level, showLevel, showDateTime, showLogName, dateTimeFormat);
            }
        }

        private class FileLogger : AbstractSimpleLogger
        {
            /// <summary>
            /// The lock is static because loggers of every name write to the one path.
            /// </summary>
            private static readonly object Lock = new object();
            private readonly string _path;

            public FileLogger(string path, string logName, LogLevel logLevel, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat)
                : base(logName, logLevel, showLevel, showDateTime, showLogName, dateTimeFormat)
            {
                _path = path;
            }

            protected override void WriteInternal(LogLevel level, object message, Exception exception)
            {
                var line = new StringBuilder();
                FormatOutput(line, level, message, exception);
                lock (Lock)
                {
                    // The folder is created again on each write, so logging goes on if it was
                    // deleted; the call does nothing when the folder exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(_path));
                    // The file is opened and closed for every line, so nothing stays buffered if
                    // the process dies.
                    File.AppendAllText(_path, line + Environment.NewLine);
                }
            }
        }
    }
}
