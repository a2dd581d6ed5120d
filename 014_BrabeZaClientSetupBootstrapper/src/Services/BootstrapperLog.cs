/*
 * Routes the ILog levels into the WiX bootstrapper engine's log, converting each message with
 * ToString. The six levels fold onto four engine levels: Trace to Verbose, Debug to Debug, Info
 * and Warn to Standard, and Error and Fatal to Error. As a result, Warn and Fatal entries look the
 * same as Info and Error entries in the engine log.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;

namespace BrabeZa.Client.Setup.Bootstrapper.Services
{
    public class BootstrapperLog : ILog
    {
        private readonly IWixBootstrapper _engine;

        public BootstrapperLog(IWixBootstrapper engine)
        {
            _engine = engine ?? throw new ArgumentNullException(nameof(engine));
        }

        public void Trace(object message)
        {
            _engine.Log(LogLevel.Verbose, message.ToString());
        }

        public void Debug(object message)
        {
            _engine.Log(LogLevel.Debug, message.ToString());
        }

        public void Info(object message)
        {
            _engine.Log(LogLevel.Standard, message.ToString());
        }

        public void Warn(object message)
        {
            _engine.Log(LogLevel.Standard, message.ToString());
        }

        public void Error(object message)
        {
            _engine.Log(LogLevel.Error, message.ToString());
        }

        public void Fatal(object message)
        {
            _engine.Log(LogLevel.Error, message.ToString());
        }
    }
}
