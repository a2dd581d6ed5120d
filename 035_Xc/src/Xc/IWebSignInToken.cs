namespace Xc {

/// <summary>
/// Opaque marker with no members; it is only passed to SignInWithWebTokenAsync.
/// </summary>
public interface IWebSignInToken
{
} // public interface IWebSignInToken

} // namespace Xc
