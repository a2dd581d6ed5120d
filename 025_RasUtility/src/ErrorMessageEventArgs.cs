/*
 * Event data holding the text RasConnector reports through ErrorOccurs, which Program prints as an
 * ERROR line.
 */
using System;

namespace RasUtility
{
    public class ErrorMessageEventArgs : EventArgs
    {
        public ErrorMessageEventArgs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; private set; }
    }
}
