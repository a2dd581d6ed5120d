/*
 * The newest app version, and a website link for it.
 */
namespace Xc {

public interface ILatestApp
{
	public string Version { get; }

	public string WebsiteUrl { get; }
}

}
