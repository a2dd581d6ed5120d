/*
 * A uint PlaceId is the only member, and Manager passes it to native code.
 */
namespace Xc {

public interface IPlace
{
	public uint PlaceId { get; }
}

}
