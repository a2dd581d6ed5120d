/*
 * Exception for app service failures; ErrorText is another name for Message.
 */
using System;
using System.Runtime.Serialization;

namespace BrabeZa.Client.Proteus.Adapter.Errors
{
    [Serializable]
    public class AppServiceException : Exception
    {

        /// <summary>
        /// No constructor assigns this and it has no setter, so it is always -1.
        /// </summary>
        public int ErrorCode { get; } = -1;
        
        public AppServiceException()
        {
        }

        public AppServiceException(string message)
            : base(message)
        {
        }

        public AppServiceException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor that [Serializable] exceptions need; it restores only the
        /// base Exception state.
        /// </summary>
        protected AppServiceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        
        public string ErrorText => Message;
    }
}
