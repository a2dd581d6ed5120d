/*
 * Immutable pair of ServiceStatus values from before and after a change, exposed as Oldstate and
 * Newstate.
 */
using BrabeZa.BrowserHelper.Services.Adapter.State;

namespace BrabeZa.BrowserHelper.Services.Adapter.Status
{
    public class ServiceStatusChangedData
    {
        public ServiceStatusChangedData(ServiceStatus oldStatus, ServiceStatus newStatus)
        {
            Oldstate = oldStatus;
            Newstate = newStatus;
        }

        public ServiceStatus Oldstate { get; }
        public ServiceStatus Newstate { get; }
    }
}
