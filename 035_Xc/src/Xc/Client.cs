using System;
using System.Threading.Tasks;

using XcImpl;
using XcImpl.Delegates;

namespace Xc {
public partial class Client : IClient {

	/// <summary>
	/// Handle to the native client; every member of this partial class passes it to the native
	/// library.
	/// </summary>
	private XcClient impl;
	
	/// <summary>
	/// Kept in a field so the callback table handed to the native client lives as long as this
	/// object.
	/// </summary>
	protected XcClientCallbacks callbacks_impl;
	// We need to save these otherwise mono will garbage collect them
	private Action_IntPtr_XcImpl_xc_log_level_string this_ImplLog;
	private Action_IntPtr_XcImpl_xc_activation_state_XcImpl_xc_client_reason this_ImplActivationStateChanged;
	private Action_IntPtr_string this_ImplSoldavelEvent;
	private Action_IntPtr_XcImpl_xc_update_t this_ImplUpdate;
	private Action_IntPtr_string_XcImpl_xc_client_reason_string this_ImplAnalyticsEvent;
	private Func_bool_IntPtr_int_XcImpl_xc_socket_type this_ImplPostSocketCreate;
	private Func_bool_IntPtr_int this_ImplPreSocketClose;

	private Soldavel.IManager soldavelManager;

	// Ideally these would be in their respective classes; silly C# doesn't allow partial
	// classes to extend from different base classes
	public IAutoUpdate AutoUpdate {
		// Each read builds a new wrapper from a fresh native copy, so two reads may differ; this
		// getter returns null when the native side has no auto-update.
		get {
			return Xc.AutoUpdate.New(impl);
		}
	}

	public async Task<ApiResult<IAutoUpdate>> RequestAutoUpdateAsync() {
		// The native call reports back through a delegate; the task completes once that delegate
		// runs.
		var t = new TaskCompletionSourceWithAsyncDelegate<ApiResult<IAutoUpdate>, XcAutoUpdateRequestDoneCb>();

		XcImpl.client.XcClientRequestAutoUpdate(impl, IntPtr.Zero, t.WithDelegate(
		(IntPtr _, XcClientReason impl_reason, IntPtr impl_auto_update) => {
			try {
				var result = new ApiResult<IAutoUpdate>(impl_reason);
				if (result.Error == null) {
					// A payload is read only when the reason is None; on an error, Result stays
					// default.
					result.Result = Xc.AutoUpdate.NewFromConstImpl(impl_auto_update);
				}
				t.SetResult(result);
			} catch (Exception e) {
				// An exception thrown while wrapping faults the awaited task instead of escaping
				// into native code.
				t.SetException(e);
			}
		}));

		var r = await t.Task;
		return r;
	}

}

}
