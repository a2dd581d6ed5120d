/*
 * Acts as a log4net rolling file appender that opens no log file while the root logger level is
 * Off, so disabled logging leaves no empty file behind.
 */
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;

namespace BrabeZa.Client.Windows.Notification.App.Services
{
    public class NoEmptyFileRollingFileAppender : RollingFileAppender
    {
        private readonly bool _isLogDisabled;
        public NoEmptyFileRollingFileAppender() : base()
        {
            // The root level is read once, in the constructor, so later changes to it do not
            // affect whether files get opened.
            _isLogDisabled = ((Hierarchy)log4net.LogManager.GetRepository()).Root.Level == log4net.Core.Level.Off;
        }
        protected override void OpenFile(string fileName, bool append)
        {
            if (_isLogDisabled)
            {
                return;
            }
            base.OpenFile(fileName, append);
        }
    }
}
