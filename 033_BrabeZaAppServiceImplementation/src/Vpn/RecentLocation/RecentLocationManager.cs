/*
 * Keeps a most-recent-first list of at most three distinct places in storage. Every read goes
 * through LoadSanitized, which strips country and location names with LocationNameSanitizer and
 * saves the list back only when some name changed. GetRecentLocations first moves any places found
 * in the client adapter's recent list into this storage, removing them from the adapter and adding
 * each through AddRecentLocations. It then returns the sanitized list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.Common.Shared.Persistence;

using KAPE.Updater.Extensions;

using Xc;
using Location = BrabeZa.AppService.Grpc.Location;
using Country = BrabeZa.AppService.Grpc.Country;

namespace BrabeZa.AppService.Implementation.Vpn.RecentLocation
{
    public class RecentLocationManager : IRecentLocationManager
    {
        private readonly IStorage<IEnumerable<Place>> _recentLocationStorage;
        private readonly IWindowsClientAdapter _clientAdapter;

        public RecentLocationManager(
            IStorage<IEnumerable<Place>> recentLocationStorage,
            IXcClientManager xcClientManager
        )
        {
            _recentLocationStorage = recentLocationStorage;
            // The client adapter is fetched once here and reused for every migration.
            _clientAdapter = xcClientManager.GetClient();
        }

        public IEnumerable<Place> GetRecentLocations()
        {
            MigrateExistingRecentLocation();

            return LoadSanitized();
        }

        public void AddRecentLocations(Place place)
        {
            var recentLocations = LoadSanitized();

            // If the newest entry already equals the place, the method returns without saving.
            if (!recentLocations.IsNullOrEmpty() && recentLocations.First().Equals(place))
            {
                return;
            }

            recentLocations.Insert(0, place);
            // Distinct keeps the first occurrence, so a repeated place moves to the front. For
            // example, [A,B,C] plus B gives [B,A,C], and [A,B,C] plus D gives [D,A,B], dropping C.
            var distinctRecentLocations = recentLocations.Distinct().Take(3);
            _recentLocationStorage.Save(distinctRecentLocations);
        }

        public void ClearRecentLocations()
        {
            // Clearing stores an empty list rather than removing the stored value.
            _recentLocationStorage.Save(new List<Place>());
        }

        /// <summary>
        /// Returns true if any name changed. A place with a Location sanitizes only that. Otherwise
        /// a Country sanitizes its own name and every one of its locations, and failing both the
        /// DipLocation's location is used. If all are null, the result is false.
        /// </summary>
        private static bool SanitizeName(Place place)
        {
            if (place.Location != null)
            {
                return SanitizeLocationName(place.Location);
            }

            if (place.Country != null)
            {
                var changed = SanitizeCountryName(place.Country);

                foreach (var location in place.Country.Locations)
                {
                    // The result is OR-ed in after each call, so every location is stripped even
                    // after an earlier one already changed.
                    changed |= SanitizeLocationName(location);
                }

                return changed;
            }

            return place.DipLocation?.Location != null && SanitizeLocationName(place.DipLocation.Location);
        }

        private static bool SanitizeLocationName(Location location)
        {
            var stripped = LocationNameSanitizer.Strip(location.Name);
            // An unchanged name reports false so that LoadSanitized can skip the save.
            if (stripped == location.Name)
            {
                return false;
            }

            location.Name = stripped;
            return true;
        }

        private static bool SanitizeCountryName(Country country)
        {
            var stripped = LocationNameSanitizer.Strip(country.Name);
            if (stripped == country.Name)
            {
                return false;
            }

            country.Name = stripped;
            return true;
        }

        private List<Place> LoadSanitized()
        {
            // A null load becomes an empty list, and ToList gives a mutable copy that
            // AddRecentLocations can insert into.
            var list = _recentLocationStorage.Load()?.ToList() ?? new List<Place>();
            var changed = false;

            foreach (var place in list)
            {
                changed |= SanitizeName(place);
            }

            if (changed)
            {
                _recentLocationStorage.Save(list);
            }

            return list;
        }

        private void MigrateExistingRecentLocation()
        {
            // detect existing recent locations
            var existingRecentLocations = new List<IPlace>();
            // Each place the adapter walks is collected into the local list through the Add
            // delegate.
            _clientAdapter.IteratePlaces(
                _clientAdapter.RecentPlaces,
                _clientAdapter.VpnRoot, -1,
                existingRecentLocations.Add
            );

            if (existingRecentLocations.Count == 0)
            {
                return;
            }

            // The loop runs over the local copy, so removing from the adapter's list does not
            // disturb it. Each place is inserted at the front, so adapter order [X,Y] ends up
            // stored as [Y,X,...].
            foreach (var place in existingRecentLocations)
            {
                // remove it from drop box
                // note that unfortunately this list is shared between logged in and logged out states.
                // userspace library cannot efficiently filter recent locations on these conditions
                _clientAdapter.RecentPlaces.Remove(place);

                var rl = place.ToGrpcObject();
                AddRecentLocations(rl);
            }
        }
    }
}
