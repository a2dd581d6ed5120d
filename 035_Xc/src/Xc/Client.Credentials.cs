/*
 * Copies the client's stored credentials synchronously, or fetches them through the native layer
 * and awaits the callback, which completes the task with an ApiResult.
 */
using System;
using System.Threading.Tasks;

using XcImpl;

namespace Xc {

// Adding to a different partial class file just to keep things cleaner
public partial class Client : IClient {

	public ICredentials CopyCredentials() {
		return Xc.Credentials.CopyCredentials(impl);
	}

	public async Task<ApiResult<ICredentials>> FetchCredentialsAsync() {
		var t = new TaskCompletionSourceWithAsyncDelegate<
			ApiResult<ICredentials>, XcClientFetchCredentialsCb>();

		XcImpl.client.XcClientFetchCredentials(impl, IntPtr.Zero, t.WithDelegate(
		(IntPtr _, XcClientReason impl_reason, IntPtr creds_ptr) => {
			try {
				var result = new ApiResult<ICredentials>(impl_reason);
				// The credentials pointer is wrapped only on success; if wrapping throws, the
				// exception faults the task and surfaces at the await.
				if (result.Error == null) {
					result.Result = Credentials.NewFromConstImpl(creds_ptr);
				}
				t.SetResult(result);
			} catch (Exception e) {
				t.SetException(e);
			}
		}));

		var r = await t.Task;
		return r;
	}
}

}
