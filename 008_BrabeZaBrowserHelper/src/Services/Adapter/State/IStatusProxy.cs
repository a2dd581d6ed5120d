/*
 * Two streams: the raw activation state, and the ServiceStatus the extension is shown.
 */
using System;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.BrowserHelper.Services.Adapter.State
{
    public interface IStatusProxy
    {
        IObservable<ActivationStateReply.Types.ActivationState> ActivationState { get; }
        IObservable<ServiceStatus> Status { get; }
    }
}
