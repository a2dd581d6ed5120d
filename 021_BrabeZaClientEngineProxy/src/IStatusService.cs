/*
 * Engine status as an observable stream and an on-demand query.
 */
using System;
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.EngineProxy
{
    public interface IStatusService
    {
        IObservable<StatusReply> Status { get; }

        StatusReply GetStatus(bool logError = true);
    }
}
