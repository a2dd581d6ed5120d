/*
 * Message carrying the token hash whose sign-in link poll timed out.
 */
namespace BrabeZa.Client.Windows.X3.Activation.SignInLink.Events;

public class SignInLinkPollerTimeoutEvent
{
    public int TokenHash { get; set; }
}
