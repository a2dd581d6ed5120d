/*
 * Collects messages into two in-memory StringBuilders, one general and one for VSO, and also sends
 * them through a TraceSource whose CustomTraceListener writes to BrabeZa.log under
 * AppUtils.AppDataPath. Each LogXxxAndTraceMessage call appends the formatted text to its builder
 * and then traces the same format and arguments. The save methods ask for a path with a
 * SaveFileDialog and write one builder's current text as ASCII. The clear methods empty one
 * builder. Dispose flushes and closes the trace listeners and drops the TraceSource; after that,
 * tracing does nothing, but the in-memory logs keep working.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BrabeZaService.ComObjects;

namespace BrabeZa
{
    /// <summary>
    /// Keeps two in-memory logs (common and VSO) that can be saved or cleared, plus a trace to
    /// BrabeZa.log.
    /// </summary>
    public class LogManager : IDisposable
    {
        /// <summary>
        /// Null after Dispose, so TraceMessage checks it and then skips tracing instead of
        /// throwing.
        /// </summary>
        private TraceSource _logger;

        private readonly StringBuilder _logCommonBuilder = new StringBuilder();

        private readonly StringBuilder _logVsoBuilder = new StringBuilder();

        public LogManager()
        {
            try
            {
                var logFilename = string.Format("{0}\\BrabeZa.log", AppUtils.AppDataPath);
                _logger = new TraceSource("BrabeZa");
                // TraceSource checks this process-wide flag and flushes its listeners after each
                // event, so lines reach the file without waiting for Dispose.
                Trace.AutoFlush = true;
                var myTextWriter = new CustomTraceListener(logFilename) { TraceOutputOptions = TraceOptions.DateTime };
                _logger.Listeners.Add(myTextWriter);
                // All levels pass the switch, so the Information events sent by TraceMessage are
                // never filtered out.
                _logger.Switch.Level = SourceLevels.All;
            }
            catch (Exception e)
            {
                // Errors are shown to the user and not rethrown, so constructing a LogManager
                // never fails, and the in-memory logs work either way.
                MessageBox.Show(e.Message);
            }
        }

        public void TraceMessage(string format, params object[] args)
        {
            if (_logger == null) return;

            // With no arguments, format goes out as a literal message, so braces in it are not
            // parsed as placeholders and cannot raise a FormatException.
            if (args.GetLength(0) == 0)
            {
                // TraceEvent(Information, 0, ...) is what TraceInformation does; Mono's TraceInformation drops the event.
                _logger.TraceEvent(TraceEventType.Information, 0, format);
                return;
            }

            _logger.TraceEvent(TraceEventType.Information, 0, format, args);
        }

        public void LogCommonAndTraceMessage(string format, params object[] args)
        {
            // The text is formatted separately for each target, so the builder and the trace file
            // get the same text only if the arguments format the same way each time.
            LogCommonMessage(format, args);
            TraceMessage(format, args);
        }

        public void LogVsoAndTraceMessage(string format, params object[] args)
        {
            LogVsoMessage(format, args);
            TraceMessage(format, args);
        }


        public string LogCommonText
        {
            // ToString returns a snapshot, so later appends or clears do not change a string
            // already read.
            get { return _logCommonBuilder.ToString(); }
        }

        public string LogVsoText
        {
            get { return _logVsoBuilder.ToString(); }
        }

        public void SaveCommonLog()
        {
            string fileName = SaveLog("Save application log", "BrabeZaLog.txt");
            // SaveLog returns string.Empty when the dialog is cancelled, so nothing is written
            // then.
            if (fileName != string.Empty)
            {
                // With ASCII encoding, each character outside ASCII is written as '?'.
                File.WriteAllText(fileName, _logCommonBuilder.ToString(), Encoding.ASCII);
            }
        }

        public void SaveVsoLog()
        {
            string fileName = SaveLog("Save VSO log", "VsoLog.txt");
            if (fileName != string.Empty)
            {
                File.WriteAllText(fileName, _logVsoBuilder.ToString(), Encoding.ASCII);
            }
        }

        public void ClearCommonLog()
        {
            // Removing the whole length empties the builder.
            _logCommonBuilder.Remove(0, _logCommonBuilder.Length);
        }

        public void ClearVsoLog()
        {
            _logVsoBuilder.Remove(0, _logVsoBuilder.Length);
        }

        private void LogCommonMessage(string format, params object[] args)
        {
            // Uses the same rule as TraceMessage: Log("{x}") stores "{x}" unchanged, while
            // Log("{0} ok", 5) stores "5 ok".
            _logCommonBuilder.AppendLine(args.GetLength(0) == 0 ? format : string.Format(format, args));
        }

        private void LogVsoMessage(string format, params object[] args)
        {
            _logVsoBuilder.AppendLine(args.GetLength(0) == 0 ? format : string.Format(format, args));
        }

        /// <summary>
        /// Returns the chosen path, or string.Empty if the user did not confirm with OK; the dialog
        /// is disposed either way.
        /// </summary>
        private static string SaveLog(string dialogTtle, string fileName)
        {
            using (var sfd = new SaveFileDialog())
            {
                sfd.Title = dialogTtle;
                sfd.Filter = "Text files (*.txt)|*.txt";
                sfd.FileName = fileName;
                var result = sfd.ShowDialog();

                return result == DialogResult.OK ? sfd.FileName : string.Empty;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup runs only when disposing is true; the finalizer passes false, so it releases
        /// nothing, because the listeners may already be finalized by then.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_logger != null)
                {
                    _logger.Flush();
                    // Each listener is flushed, closed and disposed; the list is then cleared and
                    // _logger set to null, so a second Dispose skips this block.
                    foreach (TraceListener listener in _logger.Listeners)
                    {
                        listener.Flush();
                        listener.Close();
                        listener.Dispose();
                    }
                    _logger.Listeners.Clear();
                    _logger = null;
                }
            }
        }

        ~LogManager()
        {
            Dispose(false);
        }

        #endregion IDisposable Members
    }
}
