/*
 * Publishes the location reply as a value observable, looks up a country id by country name, and
 * lists the names of favorite countries.
 */
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils.Reactive;
using System.Collections.Generic;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public interface ILocationProxy
    {
        IValueObservable<GetLocationsReply> Locations { get; }
        string GetCountryIdByName(string name);
        IEnumerable<string> GetFavoriteCountryNames();
    }
}
