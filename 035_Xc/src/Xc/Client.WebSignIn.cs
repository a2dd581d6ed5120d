/*
 * Runs the two steps of web sign-in. Sending a request built from an email returns a token, and
 * signing in with that token returns an activation request of the type Activate accepts. Both
 * steps await native callbacks that complete their task with an ApiResult.
 */
using System;
using System.Threading.Tasks;

using XcImpl;

namespace Xc {

// Adding to a different partial class file just to keep things cleaner
public partial class Client : IClient {

	public async Task<ApiResult<IWebSignInToken>> SendWebSignInRequestAsync(IWebSignInRequest req) {
		var t = new TaskCompletionSourceWithAsyncDelegate<ApiResult<IWebSignInToken>, XcClientSendWebSignInRequestCb>();

		// req must be the library's WebSignInRequest, or the cast throws before the native call.
		XcImpl.client.XcClientSendWebSignInRequest(impl, IntPtr.Zero, ((WebSignInRequest)req).impl,
			t.WithDelegate(
			(IntPtr _, XcClientReason impl_reason, IntPtr impl_token) => {
			try {
				var result = new ApiResult<IWebSignInToken>(impl_reason);
				if (result.Error == null) {
					result.Result = WebSignInToken.NewFromConstImpl(impl_token);
				}
				t.SetResult(result);
			} catch (Exception e) {
				t.SetException(e);
			}
		}));

		var r = await t.Task;
		return r;
	}

	public async Task<ApiResult<IActivationRequest>> SignInWithWebTokenAsync(IWebSignInToken token) {
		var t = new TaskCompletionSourceWithAsyncDelegate<ApiResult<IActivationRequest>, XcClientSignInWithWebTokenCb>();

		// token must be the library's WebSignInToken type; the resulting activation request is
		// wrapped only on success.
		XcImpl.client.XcClientSignInWithWebToken(impl, IntPtr.Zero, ((WebSignInToken)token).impl,
			t.WithDelegate(
			(IntPtr _, XcClientReason impl_reason, IntPtr activation_request) => {
			try {
				var result = new ApiResult<IActivationRequest>(impl_reason);
				if (result.Error == null) {
					result.Result = ActivationRequest.NewFromConstImpl(activation_request);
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
