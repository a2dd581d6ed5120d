/*
 * Starts and stops polling for a sign-in link, keyed by an integer token hash.
 */
namespace BrabeZa.Client.Windows.X3.Activation.SignInLink
{
    public interface ISignInLinkPoller
    {
        void StartPolling(int tokenHash);
        void StopPolling();
    }
}
