/*
 * Wraps an IJsonRpcClient so callers get the result value itself and not a response envelope. The
 * method name is prefixed with ServiceName and a dot when ServiceName is set. Calls on one
 * instance run one at a time under a lock. An error reply is logged and thrown as
 * XvEngineException. InvokeAuto uses the calling method's own name as the RPC method name.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using AustinHarris.JsonRpc;
using Common.Logging;
using BrabeZa.Client.Engine.Dto.ServiceInfra;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Utils;

namespace BrabeZa.Client.EngineProxy
{
    public class SmartRpcClient
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        public string ServiceName { get; set; }

        private IJsonRpcClient innerClient;
        /// <summary>
        /// This lock allows only one call at a time through innerClient from this instance.
        /// </summary>
        private object innerClientGuard = new object();

        public SmartRpcClient(IJsonRpcClient innerClient)
        {
            this.innerClient = innerClient;
        }

        private T Invoke<T>(string method, IReturn<T> obj)
        {
            return Invoke<T>(method, (object)obj);
        }

        private T Invoke<T>(string method, object obj)
        {
            Log.Debug((h) => h("Invoke: Calling {0} ( {1} )...", method, obj.ToJson()));

            string amethod = method;
            if (ServiceName != null)
            {
                // For example, ServiceName "Account" and method "Login" give the RPC name
                // "Account.Login".
                amethod = ServiceName + "." + method;
            }
            JsonResponse<T> reply;
            lock (innerClientGuard)
            {
                reply = innerClient.Invoke<T>(amethod, obj);
            }

            if (reply.Error != null)
            {
                Log.Warn((h) => h("Invoke: {0} returned error", amethod), reply.Error);
                throw new XvEngineException(reply.Error, amethod);
            }
            else
            {
                Log.Debug(h => h("Invoke: {0} ( ... ) returned {1}", amethod, reply.ToJson()));
                return reply.Result;
            }
        }

        /// <summary>
        /// NoInlining keeps this method in its own stack frame, so StackFrame(1) is its caller. A
        /// call from a method named GetLocations invokes "GetLocations".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public T InvokeAuto<T>(IReturn<T> obj)
        {
            var methodName = new StackFrame(1).GetMethod().Name;
            return Invoke<T>(methodName, obj);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T InvokeAuto<T>(object obj)
        {
            var methodName = new StackFrame(1).GetMethod().Name;
            return Invoke<T>(methodName, obj);
        }

        /// <summary>
        /// TReq only fixes the static type of req. The request is passed on as an object.
        /// </summary>
        public TReply Invoke<TReq, TReply>(string method, TReq req)
        {
            return Invoke<TReply>(method, req);
        }
    }
}
