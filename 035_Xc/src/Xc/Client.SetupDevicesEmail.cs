/*
 * Asks the native client to send the setup-devices email and awaits its callback, which completes
 * the task with null on success or the failing Reason.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

using XcImpl;

namespace Xc {

// Adding to a different partial class file just to keep things cleaner
public partial class Client : IClient {

	public async Task<Reason?> SendSetupDevicesEmailAsync() {
		var t = new TaskCompletionSourceWithAsyncDelegate<Reason?, XcClientSendSetupDevicesEmailDoneCb>();

		XcImpl.client.XcClientSendSetupDevicesEmail(impl, IntPtr.Zero, t.WithDelegate(
		(IntPtr _, XcClientReason impl_reason) => {
			try {
				// Reason.None maps to null, so a non-null result always means failure.
				var reason = (Reason)impl_reason;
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
