/*
 * Wraps a native connection-status object behind IConnStatus, and each property reads one field
 * through a native getter on impl. An instance comes from the client's copy of its last known
 * non-VPN status, or from a duplicate of a pointer it does not own. The finalizer deletes impl
 * when the wrapper is collected.
 */
using System;
using XcImpl;

namespace Xc
{

    public partial class ConnStatus : IConnStatus
    {
        /// <summary>
        /// Set once by a constructor, read by every getter and passed to XcConnStatusDelete by the
        /// finalizer.
        /// </summary>
        internal XcImpl.XcConnStatus impl;

        // XcConnStatus internal.
        internal static ConnStatus NewLastKnownNonVpn(XcImpl.XcClient client)
        {
            XcImpl.XcConnStatus connStatus = XcImpl.client.XcClientCopyLastKnownNonVpnConnStatus(client);
            // A null copy yields null rather than a wrapper, so callers must check the result.
            if (connStatus == null)
            {
                return null;
            }
            return new ConnStatus(connStatus);
        }

        private ConnStatus(XcImpl.XcConnStatus _impl)
        {
            this.impl = _impl;
        }

        protected ConnStatus(System.IntPtr _impl)
        {
            // The raw pointer is wrapped in ImplShim without duplication, and the finalizer still
            // passes impl to XcConnStatusDelete.
            this.impl = new ImplShim(_impl);
        }

        internal static ConnStatus NewFromConstImpl(System.IntPtr impl)
        {
            var constImpl = new ConnStatus.ImplShim(impl);
            // The pointer is not taken over. XcConnStatusDup makes a copy that the new wrapper
            // owns, so the finalizer deletes the copy and leaves the original.
            XcImpl.XcConnStatus stateCopy = XcImpl.conn_status.XcConnStatusDup(constImpl);
            return new ConnStatus(stateCopy);
        }

        ~ConnStatus()
        {
            // Frees the native object once the wrapper is unreachable. Since every getter reads
            // through impl, the native data lives exactly as long as this wrapper.
            XcImpl.conn_status.XcConnStatusDelete(this.impl);
        }

        public bool IsConnectedToVpn
        {
            get
            {
                // Each getter queries the native object on every read, and no value is cached in
                // managed fields.
                return XcImpl.conn_status.XcConnStatusGetIsConnectedToVpn(this.impl);
            }
        }

        // Location that is being used currently.
        public string LocationName
        {
            get
            {
                return XcImpl.conn_status.XcConnStatusGetLocationName(this.impl);
            }
        }

        // External IP currently being used.
        // Only set if we the connection is confirmed to be working.
        public string IP
        {
            get
            {
                return XcImpl.conn_status.XcConnStatusGetIp(this.impl);
            }
        }

        // Two letter country code used when the connection was checked.
        public string CountryCode
        {
            get
            {
                return XcImpl.conn_status.XcConnStatusGetCountryCode(this.impl);
            }
        }

        // City used when the connection was checked.
        public string City
        {
            get
            {
                return XcImpl.conn_status.XcConnStatusGetCity(this.impl);
            }
        }

        public string Isp
        {
            get
            {
                return XcImpl.conn_status.XcConnStatusGetIsp(this.impl);
            }
        }

        public string Region
        {
            get
            {
                return XcImpl.conn_status.XcConnStatusGetRegion(this.impl);
            }
        }

        public string Asn
        {
            get
            {
                return XcImpl.conn_status.XcConnStatusGetAsn(this.impl);
            }
        }

        public string ConnectionType
        {
            get
            {
                return XcImpl.conn_status.XcConnStatusGetConnectionType(this.impl);
            }
        }
    }
}
