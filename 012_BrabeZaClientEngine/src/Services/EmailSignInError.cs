/*
 * Lists email sign-in outcomes; None is 0 and NoError is 6, so they are distinct values.
 */
namespace BrabeZa.Client.Engine.Services
{
    public enum EmailSignInError
    {
        None,
        BusinessUser,
        NetworkError,
        Throttled,
        InvalidEmail,
        Unknown,
        NoError
    }
}
