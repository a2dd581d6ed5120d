/*
 * Event arguments that pass one exception, stored as given, to event handlers.
 */
using System;

namespace BrabeZa.Client.Utils.NamedPipes.Ipc
{
    public class ExceptionThrownEventArgs : EventArgs
    {
        public ExceptionThrownEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
