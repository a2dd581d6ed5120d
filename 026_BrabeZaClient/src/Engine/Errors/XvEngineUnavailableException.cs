/*
 * Exception for an unavailable engine, with message-only and message-plus-inner constructors.
 */
using System;

namespace BrabeZa.Client.Engine.Errors {
    public class XvEngineUnavailableException : Exception {
        public XvEngineUnavailableException(string message)
            : base(message) {
        }

        public XvEngineUnavailableException(string message, Exception innerException)
            : base(message, innerException) {
        }
    }
}
