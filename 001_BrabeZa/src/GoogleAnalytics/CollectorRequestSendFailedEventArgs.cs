/*
 * Carries the message text for an event raised when a collector request fails to send.
 */
using System;

namespace GoogleAnalytics
{
    public class CollectorRequestSendFailedEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public CollectorRequestSendFailedEventArgs(string message)
        {
            Message = message;
        }
    }
}
