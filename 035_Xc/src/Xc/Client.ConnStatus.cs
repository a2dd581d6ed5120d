/*
 * Wraps the native connection-status fetch as an awaitable task, and reads the last known non-VPN
 * status synchronously.
 */
using System;
using System.Threading.Tasks;

using XcImpl;

namespace Xc {

public partial class Client : IClient {

	public async Task<ApiResult<IConnStatus>> FetchConnStatusAsync() {
		var t = new TaskCompletionSourceWithAsyncDelegate<ApiResult<IConnStatus>, XcConnStatusDoneCb>();

		XcImpl.client.XcClientFetchConnStatus(this.impl, IntPtr.Zero, t.WithDelegate(
		(IntPtr _, XcClientReason impl_reason, IntPtr impl_conn_status) => {
			try {
				var result = new ApiResult<IConnStatus>(impl_reason);
				// A Reason of None leaves Error null, and only then is the native pointer wrapped,
				// so a failed fetch yields a null Result.
				if (result.Error == null) {
					result.Result = ConnStatus.NewFromConstImpl(impl_conn_status);
				}
				t.SetResult(result);
			} catch (Exception e) {
				t.SetException(e);
			}
		}));

		var r = await t.Task;
		return r;
	}
	

	public IConnStatus LastKnownNonVpnConnStatus() {
		return ConnStatus.NewLastKnownNonVpn(impl);
	}

}

}
