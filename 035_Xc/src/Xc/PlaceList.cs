/*
 * Wraps a native place-list reference for either the favourites or the recent places of settings
 * group 0. Add, remove and membership checks are forwarded to it using each place's PlaceId. Only
 * PlaceId crosses over, so any IPlace, such as a Country or a Location, can be stored.
 */
using System;
using XcImpl;

namespace Xc
{

    // Encapsulates a list of favourite or recent places.
    public partial class PlaceList : IPlaceList
    {
        internal XcImpl.XcPlaceListRef impl;

        /// <summary>
        /// Both factories pass this id, so they always address group 0.
        /// </summary>
        private const uint DEFAULT_SETTINGS_GROUP_ID = 0;

        // Returns the favourites list.
        internal static PlaceList NewFavourites(XcImpl.XcClient client)
        {
            XcImpl.XcPlaceListRef rref = XcImpl.client.XcClientCopyFavouritesList(client, DEFAULT_SETTINGS_GROUP_ID);
            // A null reference from the native copy is passed on as null.
            if (rref == null)
            {
                return null;
            }
            return new PlaceList(rref);
        }

        // Returns a copy of the recent places list.
        internal static PlaceList NewRecentPlaces(XcImpl.XcClient client)
        {
            XcImpl.XcPlaceListRef rref = XcImpl.client.XcClientCopyRecentPlacesList(client, DEFAULT_SETTINGS_GROUP_ID);
            if (rref == null)
            {
                return null;
            }
            return new PlaceList(rref);
        }

        private PlaceList(XcImpl.XcPlaceListRef _impl)
        {
            this.impl = _impl;
        }

        protected PlaceList(System.IntPtr _impl)
        {
            this.impl = new ImplShim(_impl);
        }

        ~PlaceList()
        {
            XcImpl.place_list.XcPlaceListDelete(this.impl);
        }

        public void Add(IPlace p)
        {
            // Only p.PlaceId reaches the native list. A null p throws NullReferenceException here,
            // before any native call.
            XcImpl.place_list.XcPlaceListAddPlace(this.impl, p.PlaceId);
        }

        public void Remove(IPlace p)
        {
            XcImpl.place_list.XcPlaceListRemovePlace(this.impl, p.PlaceId);
        }

        public bool Contains(IPlace p)
        {
            return XcImpl.place_list.XcPlaceListContainsPlace(this.impl, p.PlaceId);
        }
    }
}
