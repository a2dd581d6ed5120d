/*
 * Wraps a native web sign-in request created from a client and an email. Each setter sends its
 * string to native code only when it is non-empty, so a null or empty value leaves whatever the
 * native request already holds. The finalizer deletes the handle.
 */
namespace Xc {

public partial class WebSignInRequest : IWebSignInRequest
{
	/// <summary>
	/// The native request handle that all setters pass.
	/// </summary>
	internal XcImpl.XcWebSignInRequestRef impl;

	private WebSignInRequest(XcImpl.XcWebSignInRequestRef _impl)
	{ impl = _impl; }

	protected WebSignInRequest(System.IntPtr _impl)
	{ impl = new ImplShim(_impl); }

	/// <summary>
	/// The email is handed to native code at creation and cannot be set again through this class.
	/// </summary>
	internal static WebSignInRequest NewFromEmail(XcImpl.XcClient client, string email) =>
		new WebSignInRequest(XcImpl.client.XcClientCreateWebSignInRequest(client, email));

	/// <see cref="IWebSignInRequest.SetDeviceName"/>
	public void SetDeviceName(string device_name)
	{
		// A null or empty device name is skipped and never reaches native code.
		if (!string.IsNullOrEmpty(device_name)) XcImpl.web_sign_in_request.XcWebSignInRequestSetDeviceName(impl, device_name);
	}

	/// <see cref="IWebSignInRequest.SetOSName"/>
	public void SetOSName(string os_name)
	{
		if (!string.IsNullOrEmpty(os_name)) XcImpl.web_sign_in_request.XcWebSignInRequestSetOsName(impl, os_name);
	}

	/// <see cref="IWebSignInRequest.SetOSVersion"/>
	public void SetOSVersion(string os_version)
	{
		if (!string.IsNullOrEmpty(os_version)) XcImpl.web_sign_in_request.XcWebSignInRequestSetOsVersion(impl, os_version);
	}

	/// <summary>
	/// The native request is deleted when the garbage collector finalizes this wrapper.
	/// </summary>
	~WebSignInRequest()
	{
		XcImpl.web_sign_in_request.XcWebSignInRequestDelete(impl);
	}
}

}
