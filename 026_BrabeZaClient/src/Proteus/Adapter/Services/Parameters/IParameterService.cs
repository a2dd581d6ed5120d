/*
 * Publishes the parameter list as an observable of whole collections, and writes any number of
 * parameters in one asynchronous call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AppGrpc = BrabeZa.AppService.Grpc;

namespace BrabeZa.Client.Proteus.Adapter.Services.Parameters
{
    public interface IParameterService
    {
        IObservable<IEnumerable<AppGrpc.Parameter>> AllParameters { get; }
        void Bind();
        Task SetParametersAsync(params AppGrpc.Parameter[] parameters);
    }
}
