/*
 * Passed to LinkQualityCompleted. NoCcb is 0.
 */
namespace Xc.Soldavel {

public enum LinkQualityCcbType
{
	NoCcb       = 0,
	ClientNoInternet = 1,
	TunnelBroken = 2,
	ServerNoInternet  = 3,
	DnsServer = 4,
	ClientConfig = 5,
	Mtu = 6,
	Unknown = 7,
	Inconclusive    = 8,
}

}
