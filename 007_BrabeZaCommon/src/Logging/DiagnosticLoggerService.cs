/*
 * Writes timestamped lines to a diagnostics file that is opened lazily, on the first message
 * logged while logging is enabled. One lock guards the file, the writer and the flag, so calls
 * from several threads write whole lines. SetFile and Close only drop the open writer. The next
 * Log then opens the chosen file, or a new UTC-timestamped one in the diagnostics folder when none
 * was set.
 */
using System;
using System.Globalization;
using System.IO;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Common.Logging
{
    /// <summary>
    /// The connection diagnostics log that a support report sends (Logs/Diagnostics).
    /// </summary>
    public interface IDiagnosticLoggerService
    {
        /// <summary>
        /// Writes to this file instead of a new timestamped file in Logs/Diagnostics.
        /// </summary>
        void SetFile(DiskLocation file);
        void SetLogging(bool enabled);
        void Log(string message);

        /// <summary>
        /// Ends the current log; the next message starts a new one.
        /// </summary>
        void Close();
    }

    public class DiagnosticLoggerService : IDiagnosticLoggerService, IDisposable
    {
        public static readonly DiskFolder LogFolder = new DiskFolder(DiskArea.kAppData, "Logs/Diagnostics");

        private readonly IDiskIOService _diskIoService;
        private readonly object _lock = new object();
        private DiskLocation _file;
        private StreamWriter _writer;
        private bool _enabled;

        public DiagnosticLoggerService(IDiskIOService diskIoService)
        {
            _diskIoService = diskIoService;
        }

        public void SetFile(DiskLocation file)
        {
            lock (_lock)
            {
                // Closing first makes the next Log open the new file. The lock is reentrant, so
                // the nested lock inside Close does not block.
                Close();
                _file = file;
            }
        }

        public void SetLogging(bool enabled)
        {
            lock (_lock)
            {
                _enabled = enabled;
            }
        }

        public void Log(string message)
        {
            lock (_lock)
            {
                // While logging is disabled, messages are dropped and no file is created.
                // Disabling does not close a writer that is already open.
                if (!_enabled)
                {
                    return;
                }

                if (_writer == null)
                {
                    var file = _file ?? LogFolder.CombineFile(
                        $"Diagnostics_{DateTime.UtcNow.ToString("yyyyMMdd_HHmmss_fff", CultureInfo.InvariantCulture)}.log");
                    // AutoFlush puts each line on disk at once, so the file holds every line
                    // written so far even if Close is never called.
                    _writer = new StreamWriter(_diskIoService.CreateFile(file)) { AutoFlush = true };
                }

                _writer.WriteLine($"{DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)} {message}");
            }
        }

        public void Close()
        {
            lock (_lock)
            {
                _writer?.Dispose();
                _writer = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
