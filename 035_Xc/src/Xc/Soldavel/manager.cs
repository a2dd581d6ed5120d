/*
 * Wraps a native Soldavel manager handle. Every member forwards to an XcImpl.soldavel_mgr function
 * with impl as the first argument, and managed enums are cast to native enums by number. The
 * string getters copy a native string and then free the native buffer. The async methods complete
 * a Task from a native callback. The finalizer deletes the handle, so this object owns it for its
 * lifetime.
 */
using System.Threading.Tasks;
using System;

namespace Xc.Soldavel {
public partial class Manager : IManager
{
	/// <summary>
	/// The native handle that every call passes first.
	/// </summary>
	internal XcImpl.XcSoldavelMgrT impl;

	private Manager(XcImpl.XcSoldavelMgrT _impl)
	{ impl = _impl; }

	/// <summary>
	/// Wraps a raw pointer in ImplShim before storing it.
	/// </summary>
	protected Manager(IntPtr _impl)
	{ impl = new ImplShim(_impl); }

	/// <summary>
	/// The native manager is deleted here, when the garbage collector finalizes this wrapper.
	/// </summary>
	~Manager()
	{
		XcImpl.soldavel_mgr.XcSoldavelMgrDelete(impl);
	}

	/// <summary>
	/// Returns null when the native copy yields null, so callers of New must handle null.
	/// </summary>
	internal static Manager New(XcImpl.XcClient client)
	{
		var impl = XcImpl.client.XcClientCopySoldavelMgr(client);
		if (impl == null)
			return null;
		return new Manager(impl);
	}

	/// <summary>
	/// Takes ownership of a native string. A null pointer gives null. Otherwise the text is copied
	/// into a managed string before XcFree releases the buffer, and that order matters, because
	/// copying after the free would read released memory. The pointer must not be used again after
	/// this call.
	/// </summary>
	private static unsafe string TakeNativeString(sbyte* native)
	{
		if (native == null)
			return null;
		string result = new string(native);
		XcImpl.fenvelix.XcFree((IntPtr)native);
		return result;
	}

	/// <see cref="IManager.Init"/>
	public void Init(
		bool enabled,
		NetworkLockState networkLockState,
		bool batteryOptimisationEnabled,
		int batteryChargePercentage,
		bool deviceIdleEnabled,
		SplitTunnelingMode stMode,
		NetworkType nwType,
		string nwIdentifier,
		NetworkReachabilityState nwReachability,
		string deviceBrand,
		string dnsConfigMethod)
	{
		// The event store type is fixed to the in-memory store and cannot be chosen by callers.
		// Every managed enum argument is cast to its native twin by number.
		XcImpl.soldavel_mgr.XcSoldavelMgrInit(
			impl,
			enabled,
			(XcImpl.XcSoldavelNetworkLockStateT)
				networkLockState,
			batteryOptimisationEnabled,
			batteryChargePercentage,
			deviceIdleEnabled,
			(XcImpl.XcSoldavelSplitTunnelingModeT)
				stMode,
			(XcImpl.XcNetworkType)nwType,
			nwIdentifier,
			(XcImpl.XcSoldavelNetworkReachabilityStateT)
				nwReachability,
			deviceBrand,
			XcImpl.XcSoldavelEventStoreTypeT.XcSoldavelEventStoreMemory,
			dnsConfigMethod
		);
	}

	/// <see cref="IManager.Enabled"/>
	public bool Enabled
	{
		set
		{
			// The value goes straight to native state and no managed copy is kept, which is why
			// there is no getter.
			XcImpl.soldavel_mgr.XcSoldavelMgrSetEnabled(
				impl,
				value
			);
		}
	}

	/// <see cref="IManager.BatteryOptimisationEnabled"/>
	public bool BatteryOptimisationEnabled
	{
		set
		{
			XcImpl.soldavel_mgr.XcSoldavelMgrSetBatteryOptimisationEnabled(
				impl,
				value
			);
		}
	}

	/// <see cref="IManager.BatteryChargePercentage"/>
	public int BatteryChargePercentage
	{
		set
		{
			XcImpl.soldavel_mgr.XcSoldavelMgrSetBatteryChargePercentage(
				impl,
				value
			);
		}
	}

	/// <see cref="IManager.DeviceIdleState"/>
	public bool DeviceIdleState
	{
		set
		{
			XcImpl.soldavel_mgr.XcSoldavelMgrSetDeviceIdleState(
				impl,
				value
			);
		}
	}

	/// <see cref="IManager.DnsConfigMethod"/>
	public string DnsConfigMethod
	{
		set
		{
			XcImpl.soldavel_mgr.XcSoldavelMgrSetDnsConfigMethod(
				impl,
				value
			);
		}
	}

	/// <see cref="IManager.ExperimentName"/>
	public string ExperimentName
	{
		set
		{
			XcImpl.soldavel_mgr.XcSoldavelMgrSetExperimentName(
				impl,
				value
			);
		}
	}

	/// <see cref="IManager.NetworkLockState"/>
	public NetworkLockState NetworkLockState
	{
		set
		{
			// Cast by number; INITIAL, which is 5, is passed through like any other state.
			XcImpl.soldavel_mgr.XcSoldavelMgrSetNetworkLockState(
				impl,
				(XcImpl.XcSoldavelNetworkLockStateT)value
			);
		}
	}

	/// <see cref="IManager.NetworkReachabilityState"/>
	public NetworkReachabilityState NetworkReachabilityState
	{
		set
		{
			XcImpl.soldavel_mgr.XcSoldavelMgrSetNetworkReachabilityState(
				impl,
				(XcImpl.XcSoldavelNetworkReachabilityStateT)value
			);
		}
	}

	/// <see cref="IManager.SplitTunnelingMode"/>
	public SplitTunnelingMode SplitTunnelingMode
	{
		set
		{
			XcImpl.soldavel_mgr.XcSoldavelMgrSetSplitTunnelingMode(
				impl,
				(XcImpl.XcSoldavelSplitTunnelingModeT)value
			);
		}
	}

	/// <see cref="IManager.CurrentSessionId"/>
	public unsafe string CurrentSessionId =>
		TakeNativeString(
			XcImpl.soldavel_mgr.XcSoldavelMgrCopyCurrentSessionId(impl)
		);

	/// <see cref="IManager.SessionBegin"/>
	public uint SessionBegin(ConnectReason reason, IPlace p)
	{
		// Only the uint PlaceId crosses to native code. A null p throws NullReferenceException
		// here.
		return XcImpl.soldavel_mgr.XcSoldavelMgrBeginSession(
			impl,
			(XcImpl.XcSoldavelConnectReasonT)reason,
			p.PlaceId
		);
	}

	/// <see cref="IManager.SessionEnd"/>
	public bool SessionEnd(uint session_id)
	{
		// Returns the native result for the id that SessionBegin handed out.
		return XcImpl.soldavel_mgr.XcSoldavelMgrEndSession(
			impl,
			session_id
		);
	}

	/// <see cref="IManager.CurrentConnectionId"/>
	public unsafe string CurrentConnectionId =>
		TakeNativeString(
			XcImpl.soldavel_mgr.XcSoldavelMgrCopyCurrentConnectionId(impl)
		);

	/// <see cref="IManager.ConnectionBegin"/>
	public uint ConnectionBegin(uint session_id, ConnectReason reason, IPlace p, ConnectionMethod method)
	{
		// session_id should be the value that SessionBegin returned. The place is again reduced to
		// its PlaceId.
		return XcImpl.soldavel_mgr.XcSoldavelMgrBeginConnection(
			impl,
			session_id,
			(XcImpl.XcSoldavelConnectReasonT)reason,
			p.PlaceId,
			(XcImpl.XcSoldavelConnectionMethodT)method
		);
	}

	/// <see cref="IManager.ConnectionEnd"/>
	public bool ConnectionEnd(uint connection_id, DisconnectReason reason, string logs)
	{
		// Closes the connection id from ConnectionBegin, together with a disconnect reason and log
		// text.
		return XcImpl.soldavel_mgr.XcSoldavelMgrEndConnection(
			impl,
			connection_id,
			(XcImpl.XcSoldavelDisconnectReasonT)reason,
			logs
		);
	}

	/// <see cref="IManager.CurrentAttemptId"/>
	public unsafe string CurrentAttemptId =>
		TakeNativeString(
			XcImpl.soldavel_mgr.XcSoldavelMgrCopyCurrentAttemptId(impl)
		);

	/// <see cref="IManager.AttemptBegin"/>
	public uint AttemptBegin(uint connection_id, IVpnEndpoint ep)
	{
		// The endpoint must be a VpnEndpoint: any other IVpnEndpoint implementation throws
		// InvalidCastException, and null throws NullReferenceException when impl is read.
		var endpoint = ((VpnEndpoint)ep).impl;
		return XcImpl.soldavel_mgr.XcSoldavelMgrBeginAttempt(
			impl,
			connection_id,
			endpoint
		);
	}

	/// <see cref="IManager.AttemptEnd"/>
	public bool AttemptEnd(uint attempt_id, AttemptResult result, int first_packet_time_ms, string logs)
	{
		// first_packet_time_ms is passed through unchanged as an int.
		return XcImpl.soldavel_mgr.XcSoldavelMgrEndAttempt(
			impl,
			attempt_id,
			(XcImpl.XcSoldavelAttemptResultT)result,
			first_packet_time_ms,
			logs
		);
	}

	/// <see cref="IManager.LinkSwitched"/>
	public void LinkSwitched(LinkSwitchReason reason, LinkSwitchResult result)
	{
		// The negative values of both enums are cast directly, for example Timer as -2.
		XcImpl.soldavel_mgr.XcSoldavelMgrLinkSwitched(
			impl,
			(XcImpl.XcSoldavelLinkSwitchReasonT)reason,
			(XcImpl.XcSoldavelLinkSwitchResultT)result
		);
	}

	/// <see cref="IManager.LinkQualityCompleted"/>
	public void LinkQualityCompleted(string test_type, LinkQualityTestReason test_reason, LinkQualityCcbType ccb_type, int ccb_duration_sec, string test_details)
	{
		// test_type and test_details are passed through as strings.
		XcImpl.soldavel_mgr.XcSoldavelMgrLinkQualityCompleted(
			impl,
			test_type,
			(XcImpl.XcSoldavelLinkQualityTestReasonT)test_reason,
			(XcImpl.XcSoldavelLinkQualityCcbTypeT)ccb_type,
			ccb_duration_sec,
			test_details
		);
	}

	/// <see cref="IManager.SendEventsAsync"/>
	public async Task<Reason?> SendEventsAsync()
	{
		// t pairs a task result with the callback delegate that is handed to native code through
		// WithDelegate.
		var t = new TaskCompletionSourceWithAsyncDelegate<Reason?, XcImpl.XcSoldavelSendSoldavelEventsDoneCb>();
		// IntPtr.Zero is passed as the context pointer, and the callback ignores the matching
		// first parameter.
		XcImpl.soldavel_mgr.XcSoldavelMgrSendSoldavelEvents(impl, IntPtr.Zero, t.WithDelegate(new XcImpl.XcSoldavelSendSoldavelEventsDoneCb( (IntPtr _, XcImpl.XcClientReason impl_reason) => {
			try {
				// Code 0 becomes null and any other code is returned. For example, native 5 yields
				// Reason.Throttled.
				Reason reason = (Reason)impl_reason;
				if (reason == Reason.Success)
					t.SetResult(null);
				else
					t.SetResult(reason);
			}
			catch (Exception e) { t.SetException(e); }
		})));

		// Resumes only when the callback calls SetResult or SetException; if native code never
		// calls back, the task never completes.
		return await t.Task;
	}

	/// <see cref="IManager.StartAccdTestAsync"/>
	public async Task<AccdResult?> StartAccdTestAsync(IVpnEndpoint endpoint)
	{
		// The endpoint is cast to VpnEndpoint exactly as in AttemptBegin, so the same exceptions
		// apply.
		var t = new TaskCompletionSourceWithAsyncDelegate<AccdResult?, XcImpl.XcSoldavelAccdResultCb>();
		XcImpl.soldavel_mgr.XcSoldavelMgrAccdTestStart(impl, IntPtr.Zero, ((VpnEndpoint)endpoint).impl, t.WithDelegate(new XcImpl.XcSoldavelAccdResultCb( (IntPtr _, XcImpl.XcSoldavelAccdResultT result) => {
			// Always sets a non-null value, although the return type is nullable. An exception in
			// the conversion becomes a faulted task.
			try { t.SetResult((AccdResult)result); }
			catch (Exception e) { t.SetException(e); }
		})));

		return await t.Task;
	}

	/// <see cref="IManager.CancelAccdTest"/>
	public void CancelAccdTest(DisconnectReason cancelReason)
	{
		// The reason is cast to the native disconnect enum by number.
		XcImpl.soldavel_mgr.XcSoldavelMgrAccdTestCancel(impl, (XcImpl.XcSoldavelDisconnectReasonT)cancelReason);
	}
}

}
