/*
 * A location's ulong Id is separate from the uint PlaceId it inherits from IPlace.
 */
namespace Xc {
public interface ILocation : Xc.IPlace
{
	public ulong Id { get; }

	public string Name { get; }

	public string IconPath { get; }
}

}
