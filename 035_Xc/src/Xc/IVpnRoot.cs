/*
 * The server tree, grouped into continents, plus a separate list of recommended countries.
 */
using System.Collections.Generic;

namespace Xc {

public interface IVpnRoot
{
	public List<IContinent> Continents { get; }

	public List<ICountry> RecommendedCountries { get; }
}

}
