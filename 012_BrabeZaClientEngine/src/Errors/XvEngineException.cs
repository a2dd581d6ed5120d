/*
 * Exception for JSON-RPC error results. The RPC error is kept as the inner exception and exposed
 * typed through InnerJsonRpcException.
 */
using System;
using AustinHarris.JsonRpc;
using BrabeZa.Utils;

namespace BrabeZa.Client.Engine.Errors
{
    public class XvEngineException : ApplicationException
    {
        public XvEngineErrorCodes ErrCode { get; private set; }
        public string MethodName { get; private set; }
        public JsonRpcException InnerJsonRpcException { get { return InnerException as JsonRpcException; } }

        /// <summary>
        /// Builds the message from methodName and the error's message, code and ToJson data, then
        /// chains to the other constructor, which sets ErrCode. MethodName is set only by this
        /// overload.
        /// </summary>
        public XvEngineException(JsonRpcException rpcErr, string methodName)
            : this("Belvinex Engine returned an error for method: {0}: {1} ({2}) {3}".Fmt(methodName, rpcErr.message, rpcErr.code, rpcErr.data.ToJson()), rpcErr)
        {
            this.MethodName = methodName;
        }

        public XvEngineException(string message, Exception innerException) : base(message, innerException)
        {
            var ex = innerException as JsonRpcException;
            Initialize(ex);
        }

        /// <summary>
        /// ErrCode is cast directly from the numeric code, so an unlisted code still keeps its
        /// number. An inner exception that is not a JsonRpcException leaves ErrCode at its default.
        /// </summary>
        private void Initialize(JsonRpcException ex)
        {
            if (ex != null)
            {
                this.ErrCode = (XvEngineErrorCodes)ex.code;
            }
        }
    }
}
