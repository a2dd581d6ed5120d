/*
 * Exception with the standard constructor set, each one forwarding to the matching Exception
 * constructor and adding no state of its own.
 */
using System;
using System.Runtime.Serialization;

namespace BrabeZa.Client.Engine
{
    public class InvalidStateException : Exception
    {
        public InvalidStateException()
        {
        }

        public InvalidStateException(string message)
            : base(message)
        {
        }

        public InvalidStateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets serialization rebuild the exception from SerializationInfo.
        /// </summary>
        protected InvalidStateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
