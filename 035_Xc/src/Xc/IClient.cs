/*
 * The central client contract. It creates activation and web sign-in requests, runs activation and
 * sign-out, exposes cached account and server state as properties, and pushes changes through
 * events. Network calls come in two async shapes, Task<ApiResult<T>> and Task<Reason?>. VPN
 * sessions and the Soldavel manager are created or exposed from here.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace Xc {

public interface IClient
{
	public IAutoUpdate AutoUpdate { get; }

	public Task<ApiResult<IAutoUpdate>> RequestAutoUpdateAsync();

	public IActivationRequest CreateActivationRequestUserPass(string user, string pass);

	public IActivationRequest CreateActivationRequestCode(string code);

	public IActivationRequest CreateActivationRequestFreeTrial(string email);

	public IWebSignInRequest CreateWebSignInRequest(string email);

	/// <summary>
	/// Activate returns nothing, so its outcome has to be read through ActivationState() or the
	/// ActivationStateChanged event, which carries the new state and a Reason.
	/// </summary>
	public void Activate(IActivationRequest req);

	public void CancelActivation();

	public void SignOut();

	public bool MaybeRefresh(RefreshType type);

	/// <summary>
	/// The caller reports both the kind of network and a string identifier for it.
	/// </summary>
	public void NetworkChanged(NetworkType type, string id);

	public ActivationState ActivationState();

	public void CrashNative();

	public void Run();

	public void Stop();

	public string GetDiagnostics(bool redacted);

	public event Action<LogLevel, string> Log;

	public event Action<ActivationState, Reason> ActivationStateChanged;

	public event Action<string> SoldavelEvent;

	public event Action<string, Reason, string> AnalyticsEvent;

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

	public Task<ApiResult<IConnStatus>> FetchConnStatusAsync();

	public IConnStatus LastKnownNonVpnConnStatus();

	public ICredentials CopyCredentials();

	public Task<ApiResult<ICredentials>> FetchCredentialsAsync();

	public Task<ApiResult<Client.HttpGetRequestResult>> HttpGetRequestAsync(string url);

	public List<IInAppMessage> InAppMessages { get; }

	public ILatestApp LatestApp { get; }

	public ILocation SmartLocation { get; }

	public IPlaceList Favourites { get; }

	public IPlaceList RecentPlaces { get; }

	public void IteratePlaces(IPlaceList pl, IVpnRoot v, int max, Action<IPlace> cb);

	/// <summary>
	/// This is a VpnProtocol flags value, so several protocols can be selected at once by OR-ing
	/// their bits.
	/// </summary>
	public VpnProtocol SelectedVpnProtocols { get; set; }

	public Task<Reason?> RequestMFACodeAsync();

	public Task<Reason?> SendSetupDevicesEmailAsync();

	/// <summary>
	/// The web sign-in chain runs through the types: CreateWebSignInRequest, then this call yields
	/// an IWebSignInToken, and SignInWithWebTokenAsync turns that token into an IActivationRequest
	/// for Activate.
	/// </summary>
	public Task<ApiResult<IWebSignInToken>> SendWebSignInRequestAsync(IWebSignInRequest req);

	public Task<ApiResult<IActivationRequest>> SignInWithWebTokenAsync(IWebSignInToken token);

	public List<ISpeedTestEndpoint> GenerateSpeedTestEndpointsForAll();

	public List<ISpeedTestEndpoint> GenerateSpeedTestEndpointsForContinent(IContinent continent);

	public List<ISpeedTestEndpoint> GenerateSpeedTestEndpointsForRecommended();

	public Task<Reason?> SubmitSpeedTestResultAsync(string testResult);

	public ISubscription Subscription { get; }

	public Task<ApiResult<string>> SubmitSupportTicketAsync(string user_message, string error_details);

	public void CancelSupportTicket();

	public Task<Reason?> ValidateMFACodeAsync(string code);

	public List<IVpnEndpoint> GenerateVpnEndpoints(IPlace p);

	public List<IVpnEndpoint> GenerateDistinctVpnEndpoints(IPlace p);

	public IVpnRoot VpnRoot { get; }

	public IVpnRoot VpnRootFull { get; }

	/// <summary>
	/// In VpnSession.New, the native session comes from XcClientCreateVpnSession on this client's
	/// handle.
	/// </summary>
	public IVpnSession CreateVpnSession();

	public Soldavel.IManager SoldavelManager { get; }
}

}
