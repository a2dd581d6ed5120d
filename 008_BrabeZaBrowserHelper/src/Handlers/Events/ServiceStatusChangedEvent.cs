/*
 * Event wrapping ServiceStatusChangedData; the Name it reports is "ServiceStateChanged", which
 * differs from the class name.
 */
using BrabeZa.BrowserHelper.Services.Adapter.Status;

namespace BrabeZa.BrowserHelper.Handlers.Events;

public class ServiceStatusChangedEvent : HelperEvent<ServiceStatusChangedData>
{
    public ServiceStatusChangedEvent(ServiceStatusChangedData data) : base(data)
    {
    }

    public override string Name => "ServiceStateChanged";
}
