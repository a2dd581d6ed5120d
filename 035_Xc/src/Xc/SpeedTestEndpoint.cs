/*
 * Wraps native speed-test endpoints, each exposing a location id and an IP. NewList copies every
 * item of a native list into its own wrapper but does not delete the list, so the caller remains
 * responsible for it. Each wrapper deletes its own item when finalized.
 */
using System.Collections.Generic;
using XcImpl;

namespace Xc
{

    public partial class SpeedTestEndpoint : ISpeedTestEndpoint
    {
        internal XcImpl.XcSpeedTestEndpoint impl;

        // XcSpeedTestEndpoint internal.
        private SpeedTestEndpoint(XcImpl.XcSpeedTestEndpoint _impl)
        {
            this.impl = _impl;
        }

        protected SpeedTestEndpoint(System.IntPtr _impl)
        {
            this.impl = new ImplShim(_impl);
        }

        ~SpeedTestEndpoint()
        {
            XcImpl.speed_test_endpoint.XcSpeedTestEndpointDelete(this.impl);
        }

        internal static List<ISpeedTestEndpoint> NewList(XcImpl.XcSpeedTestEndpointList impl_list)
        {
            var len = XcImpl.speed_test_endpoint_list.XcSpeedTestEndpointListGetCount(impl_list);
            // The native count presizes the list, so 3 endpoints allocate room for exactly 3.
            var l = new List<ISpeedTestEndpoint>((int)len);
            for (uint i = 0; i < len; i++)
            {
                // Each copied item is owned by the wrapper built from it, which deletes it on
                // finalization.
                XcImpl.XcSpeedTestEndpoint subscription = XcImpl.speed_test_endpoint_list.XcSpeedTestEndpointListCopyItemAtIndex(impl_list, i);
                l.Add(new SpeedTestEndpoint(subscription));
            }
            return l;
        }

        public ulong LocationId
        {
            get
            {
                return XcImpl.speed_test_endpoint.XcSpeedTestEndpointGetLocationId(this.impl);
            }
        }

        public string IP
        {
            get
            {
                return XcImpl.speed_test_endpoint.XcSpeedTestEndpointGetIp(this.impl);
            }
        }
    }
}
