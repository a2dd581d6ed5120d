/*
 * Wraps an error from the engine's RPC adapter into an application exception. It keeps the calling
 * method's name and copies the adapter's numeric error code into ErrCode.
 */
using System;
using BrabeZa.Client.Proteus.Adapter.Errors;

namespace BrabeZa.Client.Engine.Errors {
    public class XvEngineException : ApplicationException {
        public XvEngineErrorCodes ErrCode { get; private set; }
        public String MethodName { get; private set; }
        /// <summary>
        /// Yields null when the inner exception is not an AppServiceException.
        /// </summary>
        public Exception InnerGRpcException { get { return InnerException as AppServiceException; } }

        public XvEngineException(AppServiceException rpcErr, String methodName)
            : this(String.Format("Belvinex Engine returned an error for method: {0}",
                                 methodName), rpcErr) {
            MethodName = methodName;
        }

        public XvEngineException(String message, Exception innerException)
            : base(message, innerException) {
            // ErrCode is set only for an AppServiceException inner error. Otherwise it keeps the
            // default zero value cast to XvEngineErrorCodes.
            var err = innerException as AppServiceException;
            if (err != null) {
                ErrCode = (XvEngineErrorCodes) err.ErrorCode;
            }
        }
    }
}
