namespace Xc {
public interface IVpnEndpoint
{
	public string LocationName { get; }
	public string Host { get; }
	public string IP { get; }
	public ushort Port { get; }

	public VpnProtocol Protocol { get; }

	public string ObfsMethodName { get; }

	public string Config { get; }

	public string SharedSecret { get; }

	public string Description { get; }

	public IVpnEndpointCredentials Credentials { get; }

	/// <summary>
	/// Extra settings are looked up here by option name, as strings.
	/// </summary>
	public string GetOption(string o);
}

public interface IVpnEndpointCredentials
{
	public string Username { get; }
	public string Password { get; }
}

}
