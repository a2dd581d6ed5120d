/*
 * Exposes in-app messages as an observable of message collections, plus a Bind call.
 */
using System;
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.Client.EngineProxy.Services
{
    public interface IInAppMessagesService
    {
        IObservable<IEnumerable<InAppMessage>> Messages { get; }

        void Bind();
    }
}
