/*
 * A named continent, identified by a string, that groups its countries.
 */
using System.Collections.Generic;

namespace Xc {

public interface IContinent
{
	public string Id { get; }

	public string Name { get; }

	public List<ICountry> Countries { get; }
}

}
