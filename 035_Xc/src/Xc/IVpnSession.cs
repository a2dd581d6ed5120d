using System.Threading.Tasks;

namespace Xc {
public interface IVpnSession
{
	/// <summary>
	/// Tell the API that this connection is active.
	/// </summary>
	public void Heartbeat();

	/// <summary>
	/// This is an async query to see if connection should be allowed by policy.
	/// </summary>
	/// <returns>
	/// If request was successful, returns `Success` and `true` if allowed to connect,
	/// `false` if not. If request was not successful, returns error.
	/// </returns>
	///
	/// <see cref="Heartbeat"/>
	public Task<ApiResult<bool>> RequestPermissionToConnectAsync();

	/// <summary>
	/// Tell the API that this connection has been disconnected.
	/// </summary>
	/// <returns>
	/// Null on success, otherwise the error reason.
	/// </returns>
	///
	/// <see cref="Heartbeat"/>
	public Task<Reason?> DisconnectedAsync();
}

}
