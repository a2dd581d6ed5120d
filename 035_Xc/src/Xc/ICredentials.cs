/*
 * Holds only an access token string.
 */
namespace Xc {

public interface ICredentials
{
	public string AccessToken { get; }
}

}
