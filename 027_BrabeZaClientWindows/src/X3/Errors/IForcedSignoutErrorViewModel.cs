/*
 * Error view after a forced sign-out; its only action is SignIn.
 */
namespace BrabeZa.Client.Windows.X3.Errors
{
    public interface IForcedSignoutErrorViewModel
    {
        void SignIn();
    }
}
