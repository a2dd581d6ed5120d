/*
 * Performs an HTTP GET through the native client and returns the status code and body as an
 * awaitable ApiResult.
 */
using System;
using System.Threading.Tasks;

using XcImpl;

namespace Xc {

// Adding to a different partial class file just to keep things cleaner
public partial class Client : IClient {

	/// <summary>
	/// Plain holder for one response; both fields are public and writable.
	/// </summary>
	public class HttpGetRequestResult {
		public Int32 HttpStatus;
		public String Body;
		public HttpGetRequestResult(Int32 status, String response) {
			this.HttpStatus = status;
			this.Body = response;
		}
	}

	public async Task<ApiResult<HttpGetRequestResult>> HttpGetRequestAsync(String url) {
		var t = new TaskCompletionSourceWithAsyncDelegate<ApiResult<HttpGetRequestResult>, XcGetRequestCb>();

		XcImpl.client.XcClientHttpGetRequest(impl, url, IntPtr.Zero, t.WithDelegate(
		(IntPtr _, XcClientReason impl_reason, Int32 status, String response) => {
			try {
				var result = new ApiResult<HttpGetRequestResult>(impl_reason);
				// Status and body are kept only when the native reason is None; on failure Result
				// stays null even if the callback passed a status.
				if (result.Error == null) {
					result.Result = new HttpGetRequestResult(status, response);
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
