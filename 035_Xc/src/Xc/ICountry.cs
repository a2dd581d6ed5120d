/*
 * A country is itself an IPlace, so it can be used wherever a place is expected.
 */
using System.Collections.Generic;

namespace Xc {

public interface ICountry : IPlace
{
	public string Id { get; }

	public string Code { get; }

	public string Name { get; }

	public string IconPath { get; }

	public List<ILocation> Locations { get; }
}

}
