/*
 * Exception type whose two constructors pass the message and inner exception straight to
 * Exception.
 */
using System;

namespace BrabeZa.Client.Engine.Errors
{
    public class XvEngineUnavailableException : Exception
    {
        public XvEngineUnavailableException(string message) : base(message)
        {
        }

        public XvEngineUnavailableException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
