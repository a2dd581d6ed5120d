/*
 * Sends named JSON-RPC calls through a wrapped client, putting the current access token on each
 * argument object and prefixing the method name with a fixed service name. Only one call at a time
 * reaches the inner client, because calls run under a lock. An error in the reply is logged and
 * thrown as an exception; otherwise the result is returned.
 */
using System;
using AustinHarris.JsonRpc;
using Common.Logging;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Utils;

namespace BrabeZa.Client.EngineProxy
{
    public class RpcEngineClient : IRpcEngineClient
    {
        private static readonly ILog Log = LogManager.GetLogger<RpcEngineClient>();

        private readonly IJsonRpcClient _innerClient;
        private readonly object _innerClientGuard = new object();
        private const string ServiceName = "BELVINEX";

        public string AccessToken { get; set; }

        public RpcEngineClient(IJsonRpcClient innerClient)
        {
            _innerClient = innerClient ?? throw new ArgumentNullException(nameof(innerClient));
        }

        public TReply Invoke<TArgs, TReply>(RpcMethod<TArgs, TReply> method, TArgs args)
            where TArgs : Args
        {
            // This writes onto the caller's args instance, so the same object will carry whatever
            // token was set at call time.
            args.AccessToken = AccessToken;
            // For a method named "Foo" this gives "BELVINEX.Foo".
            var methodName = $"{ServiceName}.{method.Name}";

            Log.Debug(h => h("Invoke: Calling {0} ( ... )...", methodName));
            JsonResponse<TReply> reply;
            // Logging stays outside the lock, so only the remote call itself is serialized.
            lock (_innerClientGuard)
            {
                reply = _innerClient.Invoke<TReply>(methodName, args);
            }
            // The error is checked before the result is read, so a failed call never returns a
            // default result.
            if (reply.Error != null)
            {
                Log.Warn(h => h("Invoke: {0} returned error", methodName), reply.Error);
                throw new XvEngineException(reply.Error, methodName);
            }

            Log.Debug(h => h("Invoke: {0} ( ... ) returned {1}", methodName, reply.ToJson()));
            return reply.Result;
        }
    }
}
