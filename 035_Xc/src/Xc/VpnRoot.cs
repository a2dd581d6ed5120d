/*
 * Wraps the client's VPN root, either the regular or the full copy, and lazily builds its
 * continent and recommended-country lists. Each list is copied from native code on first access,
 * turned into managed wrappers and cached in a field, and the native list is deleted in a finally
 * block. Later reads return the same cached List instance, so changes a caller makes to it are
 * seen by other readers.
 */
using System.Collections.Generic;
using XcImpl;

namespace Xc
{

    public partial class VpnRoot : IVpnRoot
    {
        internal XcImpl.XcVpnRoot impl;
        /// <summary>
        /// Null until Continents is first read, and then reused for the lifetime of this wrapper.
        /// </summary>
        private List<IContinent> continents;
        private List<ICountry> countries;

        // XcVpnRoot internal.
        internal static VpnRoot New(XcImpl.XcClient client, bool full = false)
        {
            XcImpl.XcVpnRoot vpnRoot;
            // true selects XcClientCopyVpnRootFull, and the default false uses the regular copy.
            if (full) {
                vpnRoot = XcImpl.client.XcClientCopyVpnRootFull(client);
            } else {
                vpnRoot = XcImpl.client.XcClientCopyVpnRoot(client);
            }
            if (vpnRoot == null)
            {
                return null;
            }
            return new VpnRoot(vpnRoot);
        }

        private VpnRoot(XcImpl.XcVpnRoot _impl)
        {
            this.impl = _impl;
        }

        protected VpnRoot(System.IntPtr _impl)
        {
            this.impl = new ImplShim(_impl);
        }

        ~VpnRoot()
        {
            XcImpl.vpn_root.XcVpnRootDelete(this.impl);
        }

        public List<IContinent> Continents
        {
            get
            {
                // If Continent.NewList throws, the field stays null and the next read tries again.
                if (this.continents == null)
                {
                    XcImpl.XcContinentList cList = XcImpl.vpn_root.XcVpnRootCopyContinentList(impl);
                    try
                    {
                        this.continents = Continent.NewList(cList);
                    }
                    finally
                    {
                        // Only the list is deleted here. Each Continent keeps its own item copy
                        // and deletes it later.
                        XcImpl.continent_list.XcContinentListDelete(cList);
                    }
                }
                return this.continents;
            }
        }

        public List<ICountry> RecommendedCountries
        {
            get
            {
                if (this.countries == null)
                {
                    // Built the same way as Continents, with its own cache field and the
                    // recommended list in place of the continent list.
                    XcImpl.XcCountryList cList = XcImpl.vpn_root.XcVpnRootCopyRecommendedList(impl);
                    try
                    {
                        this.countries = Country.NewList(cList);
                    }
                    finally
                    {
                        XcImpl.country_list.XcCountryListDelete(cList);
                    }
                }
                return this.countries;
            }
        }
    }
}
