/*
 * Wraps native countries as both ICountry and IPlace, so a country's PlaceId can be stored in a
 * PlaceList. Instances come from a country list or from duplicating a raw pointer, and each owns a
 * native copy that the finalizer deletes. Scalar properties go to native getters on each read,
 * while Locations is copied once, wrapped and cached.
 */
using System.Collections.Generic;
using XcImpl;

namespace Xc
{

    public partial class Country : ICountry, IPlace
    {
        internal XcImpl.XcCountry impl;
        private List<ILocation> locations;

        // XcCountry internal.
        private Country(XcImpl.XcCountry _impl)
        {
            this.impl = _impl;
        }

        protected Country(System.IntPtr _impl) {
            // The raw pointer is wrapped in ImplShim without duplicating it, so the finalizer
            // later deletes that same pointer.
            this.impl = new ImplShim(_impl);
        }

        ~Country()
        {
            XcImpl.country.XcCountryDelete(this.impl);
        }

        internal static ICountry NewDup(System.IntPtr ptr)
        {
            // Duplicates the pointed-to country, so the caller keeps ownership of ptr and the new
            // wrapper owns the copy.
            return new Country(XcImpl.country.__Internal.XcCountryDup(ptr));
        }

        internal static List<ICountry> NewList(XcImpl.XcCountryList impl_list)
        {
            var len = XcImpl.country_list.XcCountryListGetCount(impl_list);
            var l = new List<ICountry>((int)len);
            for (uint i = 0; i < len; i++)
            {
                XcImpl.XcCountry country = XcImpl.country_list.XcCountryListCopyItemAtIndex(impl_list, i);
                l.Add(new Country(country));
            }
            return l;
        }

        public string Id
        {
            get
            {
                return XcImpl.country.XcCountryGetId(this.impl);
            }
        }

        public uint PlaceId
        {
            get
            {
                // This 32-bit place id, not the string Id, is what PlaceList adds, removes and
                // looks up.
                return XcImpl.country.XcCountryGetPlaceId(this.impl);
            }
        }

        public string Code
        {
            get
            {
                return XcImpl.country.XcCountryGetCode(this.impl);
            }
        }

        public string Name
        {
            get
            {
                return XcImpl.country.XcCountryGetName(this.impl);
            }
        }

        public string IconPath
        {
            get
            {
                return XcImpl.country.XcCountryGetIconPath(this.impl);
            }
        }

        public List<ILocation> Locations
        {
            get
            {
                // Cached after the first successful build. If Location.NewList throws, the native
                // list is still deleted and the next read retries.
                if (this.locations == null)
                {
                    XcImpl.XcLocationList list = XcImpl.country.XcCountryCopyLocationList(this.impl);
                    try
                    {
                        this.locations = Location.NewList(list);
                    }
                    finally
                    {
                        XcImpl.location_list.XcLocationListDelete(list);
                    }
                }
                return this.locations;
            }
        }
    }
}
