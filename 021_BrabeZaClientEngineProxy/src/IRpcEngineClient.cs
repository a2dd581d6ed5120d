/*
 * Contract for calling engine RPC methods through a settable access token, with arguments that
 * derive from Args.
 */
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils.Reactive;
using RestSharp;

namespace BrabeZa.Client.EngineProxy
{
    public interface IRpcEngineClient
    {
        string AccessToken { get; set; }

        TReply Invoke<TArgs, TReply>(RpcMethod<TArgs, TReply> method, TArgs args)
            where TArgs : Args;
    }
}
