/*
 * Message carrying the ServiceStateChangeReason a sign-in link poll ended with, fixed at
 * construction.
 */
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.Windows.X3.Activation.SignInLink.Events;

public class SignInLinkPollerUnknownError
{
    public ServiceStateChangeReason Reason { get; }

    public SignInLinkPollerUnknownError(ServiceStateChangeReason reason)
    {
        Reason = reason;
    }
}
