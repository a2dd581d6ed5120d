/*
 * Wraps native continents, exposing an id, a name and a lazily built country list. NewList copies
 * each item of a caller-owned list into a Continent. Countries copies the continent's country list
 * once, wraps each country, caches the result and deletes the native list. The finalizer deletes
 * the continent copy.
 */
using System.Collections.Generic;
using XcImpl;

namespace Xc
{

    public partial class Continent : IContinent
    {
        internal XcImpl.XcContinent impl;
        private List<ICountry> countries;

        // XcContinent internal.
        private Continent(XcImpl.XcContinent _impl)
        {
            this.impl = _impl;
        }

        protected Continent(System.IntPtr _impl)
        {
            this.impl = new ImplShim(_impl);
        }

        ~Continent()
        {
            XcImpl.continent.XcContinentDelete(this.impl);
        }

        internal static List<IContinent> NewList(XcImpl.XcContinentList impl_list)
        {
            var len = XcImpl.continent_list.XcContinentListGetCount(impl_list);
            // Presized to the native count, so a list of 6 continents allocates 6 slots.
            var l = new List<IContinent>((int)len);
            // The list is not deleted here. VpnRoot.Continents deletes it after this returns.
            for (uint i = 0; i < len; i++)
            {
                XcImpl.XcContinent continent = XcImpl.continent_list.XcContinentListCopyItemAtIndex(impl_list, i);
                l.Add(new Continent(continent));
            }
            return l;
        }

        public string Id
        {
            get
            {
                return XcImpl.continent.XcContinentGetId(this.impl);
            }
        }

        public string Name
        {
            get
            {
                return XcImpl.continent.XcContinentGetName(this.impl);
            }
        }

        public List<ICountry> Countries
        {
            get
            {
                // Countries are built once per Continent. A failed build leaves the field null, so
                // the next read retries.
                if (this.countries == null)
                {
                    XcImpl.XcCountryList list = XcImpl.continent.XcContinentCopyCountryList(this.impl);
                    try
                    {
                        this.countries = Country.NewList(list);
                    }
                    finally
                    {
                        // The country list is released whether or not wrapping succeeded, and each
                        // Country keeps its own item copy.
                        XcImpl.country_list.XcCountryListDelete(list);
                    }
                }
                return this.countries;
            }
        }
    }
}
