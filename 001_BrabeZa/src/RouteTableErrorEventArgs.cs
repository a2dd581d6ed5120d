/*
 * Event data holding one message string, fixed by the constructor because its setter is private.
 */
using System;

namespace BrabeZa
{
    public class RouteTableErrorEventArgs : EventArgs
    {
        public string Message
        {
            get;
            private set;
        }

        public RouteTableErrorEventArgs(string message) 
        {
            Message = message;
        }

    }
}
