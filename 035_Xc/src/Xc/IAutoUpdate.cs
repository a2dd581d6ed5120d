/*
 * A read-only description of an available update: a version, an installer link and a ulong
 * installer size.
 */
namespace Xc {

public interface IAutoUpdate
{
	public string Version { get; }

	public string InstallerUrl { get; }

	public ulong InstallerSize { get; }
}

}
