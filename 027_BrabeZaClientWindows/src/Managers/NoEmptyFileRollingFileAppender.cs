using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;

namespace BrabeZa.Client.Windows.Managers
{
    /// <summary>
    /// Rolling file appender that opens no log file while the root logger's level is Off.
    /// </summary>
    public class NoEmptyFileRollingFileAppender : RollingFileAppender
    {
        protected override void OpenFile(string fileName, bool append)
        {
            // Don't create a new log file if the root logger has Level set to Off,
            // otherwise an empty log file will be created on startup.
            var hierarchy = (Hierarchy)log4net.LogManager.GetRepository();
            // The root level is checked on each open, so a file is opened only when a later open
            // runs after logging is switched back on.
            if (hierarchy.Root.Level == Level.Off)
            {
                return;
            }

            base.OpenFile(fileName, append);
        }
    }
}
