/*
 * A read-only snapshot of the current connection: whether it goes through the VPN, plus IP,
 * location and provider fields as strings.
 */
namespace Xc {

public interface IConnStatus
{
	public bool IsConnectedToVpn { get; }

	public string LocationName { get; }

	public string IP { get; }

	public string CountryCode { get; }

	public string City { get; }

	public string Isp { get; }

	public string Region { get; }

	public string Asn { get; }

	public string ConnectionType { get; }
}

}
