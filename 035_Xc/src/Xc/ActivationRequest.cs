/*
 * Wraps one native activation request handle. A request is created in one of three ways: from a
 * user and password, from a code, or from a free-trial email. Callers then fill it in through
 * write-only setters, and each setter forwards its value straight to the native library. The
 * native request is deleted only when the garbage collector finalizes the wrapper.
 */
namespace Xc {

public partial class ActivationRequest : IActivationRequest
{
	/// <summary>
	/// Every call below passes this handle, so it must stay valid until the finalizer deletes it.
	/// </summary>
	internal XcImpl.XcActivationRequestRef impl;

	private ActivationRequest(XcImpl.XcActivationRequestRef _impl)
	{ impl = _impl; }

	protected ActivationRequest(System.IntPtr _impl)
	{ impl = new ImplShim(_impl); }

	/// <summary>
	/// Each factory asks the native client to create the request and wraps the returned handle
	/// through the private constructor.
	/// </summary>
	internal static ActivationRequest NewFromUserPass(XcImpl.XcClient client, string user, string pass) =>
		new ActivationRequest(XcImpl.client.XcClientCreateActivationRequestUserPass(client, user, pass));

	internal static ActivationRequest NewFromCode(XcImpl.XcClient client, string code) =>
		new ActivationRequest(XcImpl.client.XcClientCreateActivationRequestCode(client, code));

	internal static ActivationRequest NewFromFreeTrial(XcImpl.XcClient client, string email) =>
		new ActivationRequest(XcImpl.client.XcClientCreateActivationRequestFreeTrial(client, email));

	internal static ActivationRequest NewFromConstImpl(System.IntPtr impl) =>
		new ActivationRequest(impl);

	public void SetIDFA(string token, bool limited)
	{
		XcImpl.activation_request.XcActivationRequestSetIdfa(impl, token, limited);
	}

	public string InstallationIdSignature
	{
		set { XcImpl.activation_request.XcActivationRequestSetInstallationIdSignature(impl, value); }
	}

	public string Referrer
	{
		set { XcImpl.activation_request.XcActivationRequestSetReferrer(impl, value); }
	}

	public string SearchAdsJson
	{
		set { XcImpl.activation_request.XcActivationRequestSetSearchAdsJson(impl, value); }
	}

	public unsafe byte[] Receipt
	{
		set
		{
			// For a null or empty array, fixed yields a null pointer, and the length passed is 0
			// through value?.Length ?? 0.
			fixed (byte* bytes = value)
				XcImpl.activation_request.XcActivationRequestSetReceipt(impl, bytes, (ulong)(value?.Length ?? 0));
		}
	}

	public string UTMCampaign
	{
		set { XcImpl.activation_request.XcActivationRequestSetUtmCampaign(impl, value); }
	}

	public void SetIAPAware()
	{
		XcImpl.activation_request.XcActivationRequestSetIapAware(impl);
	}

	public void SetDeviceInformation(string manu, string bios, string plat, string oem)
	{
		// Builds a temporary native device-information object and sets its four fields. It is
		// attached to the request before it is deleted, because deleting it first would hand over
		// a freed handle.
		var info = XcImpl.activation_request_device_information.XcActivationRequestDeviceInformationNew();
		XcImpl.activation_request_device_information.XcActivationRequestDeviceInformationSetManufacturer(info, manu);
		XcImpl.activation_request_device_information.XcActivationRequestDeviceInformationSetBiosId(info, bios);
		XcImpl.activation_request_device_information.XcActivationRequestDeviceInformationSetPlatform(info, plat);
		XcImpl.activation_request_device_information.XcActivationRequestDeviceInformationSetOem(info, oem);
		XcImpl.activation_request.XcActivationRequestSetDeviceInformation(impl, info);
		XcImpl.activation_request_device_information.XcActivationRequestDeviceInformationDelete(info);
	}

	/// <summary>
	/// This is the only place the native request is released, and it runs only when the garbage
	/// collector collects the wrapper.
	/// </summary>
	~ActivationRequest()
	{
		XcImpl.activation_request.XcActivationRequestDelete(impl);
	}
}

}
