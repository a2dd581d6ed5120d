/*
 * Submits a support ticket through the native client and awaits its ticket id, or cancels the
 * ticket request in progress.
 */
using System;
using System.Threading.Tasks;

using XcImpl;

namespace Xc {

// Adding to a different partial class file just to keep things cleaner
public partial class Client : Xc.IClient {
	public async Task<Xc.ApiResult<String>> SubmitSupportTicketAsync(String user_message, String error_details) {
		var t = new TaskCompletionSourceWithAsyncDelegate<Xc.ApiResult<String>, XcClientSupportTicketDoneCb>();

		XcImpl.client.XcClientSubmitSupportTicket(impl, user_message, error_details, IntPtr.Zero, t.WithDelegate(
		(IntPtr _, XcClientReason impl_reason, String ticket_id) => {
			try {
				var result = new Xc.ApiResult<String>(impl_reason);
				// The ticket id is kept only when the reason is None; otherwise Result stays null
				// and Error holds the Reason.
				if (result.Error == null) {
					result.Result = ticket_id;
				}
				t.SetResult(result);
			} catch (Exception e) {
				t.SetException(e);
			}
		}));

		var r = await t.Task;
		return r;
	}

	public void CancelSupportTicket() {
		XcImpl.client.XcClientCancelSupportTicket(impl);
	}

}

}
