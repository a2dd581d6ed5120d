/*
 * Pairs a ulong location id with an IP string.
 */
namespace Xc {
public interface ISpeedTestEndpoint
{
	public ulong LocationId { get; }

	public string IP { get; }
}

}
