/*
 * The contract for the Soldavel manager. Init supplies the full starting state, and the
 * setter-only properties update single fields afterwards. Sessions, connections and attempts nest
 * through their ids: SessionBegin's id goes to ConnectionBegin, whose id goes to AttemptBegin, and
 * each End call takes the id its Begin returned. SendEventsAsync sends the recorded events, and
 * the Accd test is started asynchronously and stopped with CancelAccdTest.
 */
using System.Threading.Tasks;

namespace Xc.Soldavel {

public interface IManager
{
	void Init(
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
		string dnsConfigMethod
	);

	/// <summary>
	/// These properties are write-only, so a value set here cannot be read back through the
	/// interface.
	/// </summary>
	bool Enabled { set; }
	bool BatteryOptimisationEnabled { set; }
	int BatteryChargePercentage { set; }
	bool DeviceIdleState { set; }

	NetworkLockState NetworkLockState { set; }
	NetworkReachabilityState NetworkReachabilityState { set; }

	SplitTunnelingMode SplitTunnelingMode { set; }

	string DnsConfigMethod { set; }
	string ExperimentName { set; }

	/// <summary>
	/// The Current* ids are strings, unlike the uint ids that the Begin methods return.
	/// </summary>
	string CurrentSessionId { get; }
	uint SessionBegin(ConnectReason reason, IPlace p);
	uint SessionBeginWithDetails(ConnectReason reason, string locationName);
	bool SessionEnd(uint session_id);

	string CurrentConnectionId { get; }
	uint ConnectionBegin(uint session_id, ConnectReason reason, IPlace p, ConnectionMethod method);
	uint ConnectionBeginWithDetails(uint session_id, ConnectReason reason, string locationName, ConnectionMethod method);
	bool ConnectionEnd(uint connection_id, DisconnectReason reason, string logs);

	string CurrentAttemptId { get; }
	uint AttemptBegin(uint connection_id, IVpnEndpoint ep);
	uint AttemptBeginWithDetails(uint connection_id, string hostname, string locationName, ushort port, VpnProtocol protocol, VpnObfuscationMethod obfuscation);
	/// <summary>
	/// first_packet_time_ms is a plain int in milliseconds, and logs is free text.
	/// </summary>
	bool AttemptEnd(uint attempt_id, AttemptResult result, int first_packet_time_ms, string logs);

	void LinkSwitched(LinkSwitchReason reason, LinkSwitchResult result);
	void LinkQualityCompleted(string test_type, LinkQualityTestReason test_reason, LinkQualityCcbType ccb_type, int ccb_duration_sec, string test_details);

	Task<Reason?> SendEventsAsync();
	Task<AccdResult?> StartAccdTestAsync(IVpnEndpoint endpoint);
	Task<AccdResult?> StartAccdTestWithDetailsAsync(string hostname, string locationName, ushort port, VpnProtocol protocol);
	void CancelAccdTest(DisconnectReason cancelReason);
}

}
