/*
 * Supports add, remove and membership test on places; IClient exposes Favourites and RecentPlaces
 * this way.
 */
namespace Xc {

public interface IPlaceList
{
	void Add(IPlace p);
	void Remove(IPlace p);
	bool Contains(IPlace p);
}

}
