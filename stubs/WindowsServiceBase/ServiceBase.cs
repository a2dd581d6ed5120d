// Stand-in for System.ServiceProcess.ServiceBase: the Windows service manager is not there off Windows,
// so the service runs as a console program and Stop() only calls OnStop, as the manager would.
using System;
using System.ComponentModel;
using System.ServiceProcess;

namespace BrabeZa.Common.Service
{
    public class ServiceBase : Component
    {
        public string ServiceName { get; set; }
        public bool CanShutdown { get; set; }
        public bool CanStop { get; set; } = true;
        public bool CanHandlePowerEvent { get; set; }
        public bool CanHandleSessionChangeEvent { get; set; }
        public bool CanPauseAndContinue { get; set; }
        public bool AutoLog { get; set; } = true;
        public int ExitCode { get; set; }

        protected virtual void OnStart(string[] args)
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnShutdown()
        {
        }

        protected virtual bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            return true;
        }

        protected virtual void OnSessionChange(SessionChangeDescription changeDescription)
        {
        }

        public void Stop()
        {
            OnStop();
        }

        public void RequestAdditionalTime(int milliseconds)
        {
        }

        public static void Run(ServiceBase service)
        {
            throw new PlatformNotSupportedException("There is no service manager here: start the service with its console command.");
        }
    }
}
