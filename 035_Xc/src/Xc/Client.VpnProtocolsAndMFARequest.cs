/*
 * Reads and writes the selected VPN protocol on the native client, and requests an MFA code
 * asynchronously.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

using XcImpl;

namespace Xc {

// Adding to a different partial class file just to keep things cleaner
public partial class Client : IClient {

	/// <summary>
	/// Both directions cast between VpnProtocol and the native enum by value, so their numeric
	/// values must line up.
	/// </summary>
	public VpnProtocol SelectedVpnProtocols {
		get { return (VpnProtocol)XcImpl.client.XcClientGetSelectedVpnProtocol(impl); }
		set { XcImpl.client.XcClientSetSelectedVpnProtocol(impl, (XcVpnProtocolT)value); }
	}

	public async Task<Reason?> RequestMFACodeAsync() {
		var t = new TaskCompletionSourceWithAsyncDelegate<Reason?, XcClientRequestMfaCodeCb>();

		XcImpl.client.XcClientRequestMfaCode(impl, IntPtr.Zero, t.WithDelegate(
		(IntPtr _, XcClientReason impl_reason) => {
			try {
				var reason = (Reason)impl_reason;
				// Null means the request succeeded; any other Reason is returned as is.
				if (reason == Reason.None) {
					t.SetResult(null);
				} else {
					t.SetResult(reason);
				}
			} catch (Exception e) {
				t.SetException(e);
			}
		}));

		var r = await t.Task;
		return r;
	}
}

}
