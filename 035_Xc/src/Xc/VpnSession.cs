/*
 * Wraps a native VPN session handle that is created from a client. Heartbeat forwards
 * synchronously. The two async methods pass a callback to native code and await a Task that the
 * callback completes, turning errors inside the callback into a faulted task. The finalizer
 * deletes the handle.
 */
using System.Threading.Tasks;
using System;

namespace Xc {

public partial class VpnSession : IVpnSession
{
	internal XcImpl.XcVpnSession impl;

	/// <summary>
	/// Wraps whatever XcClientCreateVpnSession returns for this client.
	/// </summary>
	internal static VpnSession New(XcImpl.XcClient client) =>
		new VpnSession(XcImpl.client.XcClientCreateVpnSession(client));

	private VpnSession(XcImpl.XcVpnSession _impl)
	{ impl = _impl; }

	/// <summary>
	/// Wraps a raw pointer in ImplShim before storing it.
	/// </summary>
	protected VpnSession(IntPtr _impl)
	{ impl = new ImplShim(_impl); }

	~VpnSession()
	{
		// The native session is deleted when the garbage collector finalizes this wrapper.
		XcImpl.vpn_session.XcVpnSessionDelete(impl);
	}

	/// <see cref="IVpnSession.Heartbeat"/>
	public void Heartbeat()
	=> XcImpl.vpn_session.XcVpnSessionHeartbeat(impl);

	/// <see cref="IVpnSession.RequestPermissionToConnectAsync"/>
	public async Task<ApiResult<bool>> RequestPermissionToConnectAsync()
	{
		var t = new TaskCompletionSourceWithAsyncDelegate<ApiResult<bool>, XcImpl.XcVpnSessionConnectPermissionCb>();
		// The callback receives the reason and the allowed flag together, and both go into one
		// ApiResult.
		XcImpl.vpn_session.XcVpnSessionRequestPermissionToConnect(impl, IntPtr.Zero, t.WithDelegate(new XcImpl.XcVpnSessionConnectPermissionCb( (IntPtr _, XcImpl.XcClientReason impl_reason, bool allowed) => {
			try { t.SetResult(new ApiResult<bool>(impl_reason, allowed)); }
			catch (Exception e) { t.SetException(e); }
		})));

		return await t.Task;
	}

	/// <see cref="IVpnSession.DisconnectedAsync"/>
	public async Task<Reason?> DisconnectedAsync()
	{
		var t = new TaskCompletionSourceWithAsyncDelegate<Reason?, XcImpl.XcVpnSessionDisconnectCb>();
		// IntPtr.Zero is the context pointer, and the callback ignores the matching first
		// parameter.
		XcImpl.vpn_session.XcVpnSessionDisconnected(impl, IntPtr.Zero, t.WithDelegate(new XcImpl.XcVpnSessionDisconnectCb( (IntPtr _, XcImpl.XcClientReason impl_reason) => {
			try {
				// Code 0 maps to null. Any other code, such as 7 for NetworkError, is returned as
				// is.
				Reason reason = (Reason)impl_reason;
				if (reason == Reason.Success)
					t.SetResult(null);
				else
					t.SetResult(reason);
			}
			catch (Exception e) { t.SetException(e); }
		})));

		return await t.Task;
	}
}

}
