using System.Threading.Tasks;
using System;

namespace Xc.Soldavel {

// The *WithDetails members report a place or endpoint by its details (name, host, port,
// protocol), for places and endpoints that the native library did not make (dedicated IP,
// wrapped endpoints).
public partial class Manager
{
	/// <see cref="IManager.SessionBeginWithDetails"/>
	public uint SessionBeginWithDetails(ConnectReason reason, string locationName)
	{
		return XcImpl.soldavel_mgr.XcSoldavelMgrBeginSessionWithDetails(
			impl,
			(XcImpl.XcSoldavelConnectReasonT)reason,
			locationName
		);
	}

	/// <see cref="IManager.ConnectionBeginWithDetails"/>
	public uint ConnectionBeginWithDetails(uint session_id, ConnectReason reason, string locationName, ConnectionMethod method)
	{
		return XcImpl.soldavel_mgr.XcSoldavelMgrBeginConnectionWithDetails(
			impl,
			session_id,
			(XcImpl.XcSoldavelConnectReasonT)reason,
			locationName,
			(XcImpl.XcSoldavelConnectionMethodT)method
		);
	}

	/// <see cref="IManager.AttemptBeginWithDetails"/>
	public uint AttemptBeginWithDetails(uint connection_id, string hostname, string locationName, ushort port, VpnProtocol protocol, VpnObfuscationMethod obfuscation)
	{
		return XcImpl.soldavel_mgr.XcSoldavelMgrBeginAttemptWithDetails(
			impl,
			connection_id,
			hostname,
			locationName,
			port,
			(XcImpl.XcVpnProtocolT)protocol,
			(uint)obfuscation
		);
	}

	/// <see cref="IManager.StartAccdTestWithDetailsAsync"/>
	public async Task<AccdResult?> StartAccdTestWithDetailsAsync(string hostname, string locationName, ushort port, VpnProtocol protocol)
	{
		var t = new TaskCompletionSourceWithAsyncDelegate<AccdResult?, XcImpl.XcSoldavelAccdResultCb>();
		XcImpl.soldavel_mgr.XcSoldavelMgrAccdTestStartWithDetails(impl, IntPtr.Zero, hostname, locationName, port, (XcImpl.XcVpnProtocolT)protocol, t.WithDelegate(new XcImpl.XcSoldavelAccdResultCb( (IntPtr _, XcImpl.XcSoldavelAccdResultT result) => {
			try { t.SetResult((AccdResult)result); }
			catch (Exception e) { t.SetException(e); }
		})));

		return await t.Task;
	}
}

}
