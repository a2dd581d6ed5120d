/*
 * Streams the location lists and the current location, and resolves a code or id into the Place
 * that a connect request carries.
 */
using System;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.BrowserHelper.Services.Adapter.Locations
{
    public interface ILocationProxy
    {
        IObservable<LocationData> Locations { get; }
        IObservable<CurrentLocation> CurrentLocation { get; }
        Place GetCountryByCode(string code);
        Place GetCountryByLocationId(string locationId);
        Place GetLocation(string locationId);
        void RefreshLocations();
    }
}
