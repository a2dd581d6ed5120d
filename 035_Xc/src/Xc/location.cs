/*
 * Wraps native locations as both ILocation and IPlace for PlaceList. Instances come from a
 * country's location list, from the client's smart location or from duplicating a raw pointer.
 * Each instance owns a native copy that the finalizer deletes, and properties read through native
 * getters on every access.
 */
using System.Collections.Generic;
using XcImpl;

namespace Xc
{

    public partial class Location : ILocation, IPlace
    {
        internal XcImpl.XcLocation impl;

        private Location(XcImpl.XcLocation _impl)
        {
            this.impl = _impl;
        }

        protected Location(System.IntPtr _impl)
        {
            // The raw pointer is wrapped in ImplShim without duplication, and the finalizer still
            // deletes impl.
            this.impl = new ImplShim(_impl);
        }

        ~Location()
        {
            XcImpl.location.XcLocationDelete(this.impl);
        }

        internal static ILocation NewDup(System.IntPtr ptr)
        {
            // Duplicates the location behind ptr, so the caller keeps ownership of ptr and the
            // wrapper owns the copy.
            return new Location(XcImpl.location.__Internal.XcLocationDup(ptr));
        }

        internal static ILocation NewSmartLocation(XcImpl.XcClient client)
        {
            XcImpl.XcLocation location = XcImpl.client.XcClientCopySmartLocation(client);
            // A null smart-location copy gives null, so callers must handle that case.
            if (location == null)
            {
                return null;
            }
            return new Location(location);
        }

        internal static List<ILocation> NewList(XcImpl.XcLocationList impl_list)
        {
            // impl_list is not deleted here. Country.Locations deletes it in a finally block after
            // this returns.
            var len = XcImpl.location_list.XcLocationListGetCount(impl_list);
            var l = new List<ILocation>((int)len);
            for (uint i = 0; i < len; i++)
            {
                XcImpl.XcLocation location = XcImpl.location_list.XcLocationListCopyItemAtIndex(impl_list, i);
                l.Add(new Location(location));
            }
            return l;
        }

        public ulong Id
        {
            get
            {
                return XcImpl.location.XcLocationGetId(this.impl);
            }
        }

        public uint PlaceId
        {
            get
            {
                // A 32-bit place id, separate from the 64-bit Id, and the value PlaceList stores.
                return XcImpl.location.XcLocationGetPlaceId(impl);
            }
        }

        public string Name
        {
            get
            {
                return XcImpl.location.XcLocationGetName(this.impl);
            }
        }

        public string IconPath
        {
            get
            {
                return XcImpl.location.XcLocationGetIconPath(this.impl);
            }
        }
    }
}
