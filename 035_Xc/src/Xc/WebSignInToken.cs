/*
 * Wraps a native web sign-in token handle. NewFromConstImpl builds the wrapper from a raw pointer,
 * and the finalizer deletes the handle, so the wrapper owns whatever pointer it was given.
 */
namespace Xc {

public partial class WebSignInToken : IWebSignInToken
{
	internal XcImpl.XcWebSignInToken impl;

	private WebSignInToken(XcImpl.XcWebSignInToken _impl)
	{ impl = _impl; }

	protected WebSignInToken(System.IntPtr _impl)
	{ impl = new ImplShim(_impl); }

	internal static WebSignInToken NewFromConstImpl(System.IntPtr impl) =>
		new WebSignInToken(impl);

	/// <summary>
	/// The native token is deleted here, when the garbage collector finalizes this wrapper.
	/// </summary>
	~WebSignInToken()
	{
		XcImpl.web_sign_in_token.XcWebSignInTokenDelete(impl);
	}
}

}
