/*
 * Creates and destroys the native client, forwards lifecycle commands to it, and turns native
 * callbacks into .NET events. SetupCallbacks runs before the native client is created, so the
 * callback table and the delegates kept in fields are ready to pass in. Each native callback
 * raises its event only if someone subscribed, and update notifications read the matching snapshot
 * from the client before raising the event. Socket hooks return a bool to the native side that
 * reports whether a subscriber handled the socket.
 */
using System;
using System.Collections.Generic;

using XcImpl;
using XcImpl.Delegates;
using xvclient = XcImpl.xvclient;

namespace Xc {
public partial class Client : IClient {

	/// <summary>
	/// Wraps an existing native pointer; callbacks are still built, but this path does not pass
	/// them to the native side.
	/// </summary>
	protected Client(IntPtr _impl) {
		this.SetupCallbacks();
		this.impl = new ImplShim(_impl);
	}

	/// <summary>
	/// callbacks_impl must already be filled before XcClientNew, which is why SetupCallbacks comes
	/// first.
	/// </summary>
	public Client(ClientOptions opts, bool testmode=false) {
		this.SetupCallbacks();
		this.impl = XcImpl.client.XcClientNew(callbacks_impl, opts.impl, testmode);
	}

	/// <summary>
	/// Releases the native client when the wrapper is finalized, so the release happens whenever
	/// the garbage collector runs it.
	/// </summary>
	~Client() {
		XcImpl.client.XcClientDelete(this.impl);
	}

	public IActivationRequest CreateActivationRequestUserPass(
		String user,
		String pass
	) {
		return ActivationRequest.NewFromUserPass(impl, user, pass);
	}

	public IActivationRequest CreateActivationRequestCode(String code) {
		return ActivationRequest.NewFromCode(impl, code);
	}

	public IActivationRequest CreateActivationRequestFreeTrial(String email) {
		return ActivationRequest.NewFromFreeTrial(impl, email);
	}

	public IWebSignInRequest CreateWebSignInRequest(String email) {
		return WebSignInRequest.NewFromEmail(impl, email);
	}

	public void Activate(IActivationRequest req) {
		// req must be the library's own ActivationRequest, or the cast throws InvalidCastException
		// before the native call.
		XcImpl.client.XcClientActivate(this.impl, ((Xc.ActivationRequest)req).impl);
	}

	public void CancelActivation() {
		XcImpl.client.XcClientCancelActivation(this.impl);
	}

	public bool MaybeRefresh(RefreshType type) {
		// RefreshType is cast to the native enum by value, so the two enums must keep matching
		// numbers; the bool comes straight from the native call.
		return XcImpl.client.XcClientMaybeRefresh(this.impl, (XcRefreshType)type);
	}

	public void NetworkChanged(NetworkType type, String id) {
		XcImpl.client.XcClientNetworkChanged(this.impl, (XcNetworkType)type, id);
	}

	public void SignOut() {
		XcImpl.client.XcClientSignOut(this.impl);
	}

	public ActivationState ActivationState() {
		return (ActivationState)XcImpl.client.XcClientGetActivationState(this.impl);
	}

	public void CrashNative() {
	}

	public void Run() {
		XcImpl.client.XcClientRun(this.impl);
	}

	public void Stop() {
		XcImpl.client.XcClientStop(this.impl);
	}

	/// <summary>
	/// The native call returns a copied C string, which is read into a managed String before XcFree
	/// releases it; reading after the free would touch released memory.
	/// </summary>
	public unsafe String GetDiagnostics(bool redacted) {
		sbyte* diagnostics = XcImpl.client.XcClientCopyDiagnostics(this.impl, redacted);
		String result = new String(diagnostics);
		xvclient.XcFree((IntPtr)diagnostics);
		return result;
	}

	public event Action<LogLevel, String> Log;
	public event Action<ActivationState, Reason> ActivationStateChanged;
	public event Action<String> SoldavelEvent;
	public event Action<String, Reason, String> AnalyticsEvent;
	public event Action<IVpnRoot> VpnRootChanged;
	public event Action<ISubscription> SubscriptionChanged;
	public event Action<ILocation> SmartLocationChanged;
	public event Action<List<IInAppMessage>> InAppMessagesChanged;
	public event Action RefreshDone;
	public event Action<IConnStatus> ConnStatusChanged;
	public event Action IconsChanged;
	public event Action<ILatestApp> LatestAppChanged;
	public event Action VpnConnectionRecommendationsChanged;
	public event Action<IAutoUpdate> AutoUpdateChanged;
	public event Action<SocketCreateArgs> PostSocketCreate;
	public event Action<SocketCloseArgs> PreSocketClose;

	private void ImplLog(IntPtr context, XcLogLevel level, String message) {
		try {
			Log?.Invoke((LogLevel)level, message);
		} catch (Exception e) {
			throw e;
		}
	}

	private void ImplActivationStateChanged(
		IntPtr context,
		XcActivationState new_state,
		XcClientReason reason
	) {
		try {
			// A subscriber's exception is logged and then rethrown out of this callback.
			ActivationStateChanged?.Invoke((ActivationState)new_state, (Reason) reason);
		} catch (Exception e) {
			Log?.Invoke(LogLevel.Error, String.Format("Error in activation state callback: {0}",
				e.ToString()));
			throw e;
		}
	}

	private void ImplSoldavelEvent(
		IntPtr context,
		String event_json
	) {
		try {
			SoldavelEvent?.Invoke(event_json);
		} catch (Exception e) {
			Log?.Invoke(LogLevel.Error, String.Format("Error in SOLDAVEL event callback: {0}",
				e.Message));
			throw e;
		}
	}

	private void ImplUpdate(
		IntPtr context,
		XcUpdateT update
	) {
		try {
			// The update value only says what changed; each case reads a fresh copy through the
			// matching property, e.g. XcUpdateVpnRoot reads VpnRoot, which asks for the non-full
			// root.
			switch (update) {
				case XcUpdateT.XcUpdateNone:
					break;
				case XcUpdateT.XcUpdateVpnRoot:
					VpnRootChanged?.Invoke(VpnRoot);
					break;
				case XcUpdateT.XcUpdateSubscription:
					SubscriptionChanged?.Invoke(Subscription);
					break;
				case XcUpdateT.XcUpdateSmartLocation:
					SmartLocationChanged?.Invoke(SmartLocation);
					break;
				case XcUpdateT.XcUpdateInAppMessages:
					InAppMessagesChanged?.Invoke(InAppMessages);
					break;
				case XcUpdateT.XcUpdateRefreshDone:
					RefreshDone?.Invoke();
					break;
				case XcUpdateT.XcUpdateConnStatus:
					// Connection status changes report the last known non-VPN status, not a
					// freshly fetched one.
					ConnStatusChanged?.Invoke(LastKnownNonVpnConnStatus());
					break;
				case XcUpdateT.XcUpdateIcons:
					IconsChanged?.Invoke();
					break;
				case XcUpdateT.XcUpdateLatestApp:
					LatestAppChanged?.Invoke(LatestApp);
					break;
				case XcUpdateT.XcUpdateVpnConnectionRecommendations:
					VpnConnectionRecommendationsChanged?.Invoke();
					break;
				case XcUpdateT.XcUpdateAppAutoUpdate:
					AutoUpdateChanged?.Invoke(AutoUpdate);
					break;
				// None and unknown values raise nothing.
				default:
					break;
			}
		} catch (Exception e) {
			Log?.Invoke(LogLevel.Error, String.Format("Error in {0} update callback: {1}", update,
				e.Message));
			throw e;
		}
	}

	private void ImplAnalyticsEvent(IntPtr context, String event_type, XcClientReason reason, String reason_details) {
		try {
			AnalyticsEvent?.Invoke(event_type, (Reason)reason, reason_details);
		} catch (Exception e) {
			Log?.Invoke(LogLevel.Error, "Error in analytics event callback: " + e.ToString());
			throw e;
		}
	}

	private bool ImplPostSocketCreate(IntPtr context, int socket, XcSocketType type) {
		try {
			// With no subscriber the socket counts as handled.
			if (PostSocketCreate == null) { return true; }
			var args = new SocketCreateArgs(socket, (SocketType)type);
			PostSocketCreate(args);
			// All subscribers share one args object; false goes back to the native side unless one
			// of them sets IsHandled.
			return args.IsHandled;
		} catch (Exception e) {
			Log?.Invoke(LogLevel.Error, String.Format("PostSocketCreate threw an exception: {0}",
				e.Message));
			// A throwing subscriber is logged and reported as not handled rather than rethrown.
			return false;
		}
	}

	private bool ImplPreSocketClose(IntPtr context, int socket) {
		try {
			// Same contract as socket creation: true when unsubscribed, IsHandled otherwise, false
			// on exception.
			if (PreSocketClose == null) { return true; }
			var args = new SocketCloseArgs(socket);
			PreSocketClose(args);
			return args.IsHandled;
		} catch (Exception e) {
			Log?.Invoke(LogLevel.Error, String.Format("PreSocketClose threw an exception: {0}",
				e.Message));
			return false;
		}
	}
	

	private unsafe void SetupCallbacks() {
		callbacks_impl = new XcClientCallbacks();
		// The native struct is zeroed first so any callback slot not set below stays null.
		Memory.Zero(callbacks_impl.__Instance, (IntPtr)sizeof(XcClientCallbacks.__Internal));

		callbacks_impl.Context = IntPtr.Zero;
		// Each delegate is also stored in a field so it stays reachable for as long as the client
		// does while native code holds its function pointer.
		callbacks_impl.Log = this_ImplLog = new Action_IntPtr_XcImpl_xc_log_level_string(ImplLog);
		callbacks_impl.ActivationStateChanged = this_ImplActivationStateChanged = new Action_IntPtr_XcImpl_xc_activation_state_XcImpl_xc_client_reason(ImplActivationStateChanged);
		callbacks_impl.SoldavelEvent = this_ImplSoldavelEvent = new Action_IntPtr_string(ImplSoldavelEvent);
		callbacks_impl.Update = this_ImplUpdate = new Action_IntPtr_XcImpl_xc_update_t(ImplUpdate);
		callbacks_impl.AnalyticsEvent = this_ImplAnalyticsEvent = new Action_IntPtr_string_XcImpl_xc_client_reason_string(ImplAnalyticsEvent);
		callbacks_impl.PostSocketCreate = this_ImplPostSocketCreate = new Func_bool_IntPtr_int_XcImpl_xc_socket_type(ImplPostSocketCreate);
		callbacks_impl.PreSocketClose = this_ImplPreSocketClose = new Func_bool_IntPtr_int(ImplPreSocketClose);

	}
}

}
