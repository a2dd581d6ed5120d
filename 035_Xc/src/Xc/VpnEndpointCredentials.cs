/*
 * Holds a native copy of a VPN endpoint's credentials and reads the username and password from it
 * on each access. New takes the copy straight from the endpoint, and the finalizer deletes it when
 * the wrapper is collected.
 */
using System;
using XcImpl;

namespace Xc
{

    public partial class VpnEndpointCredentials : IVpnEndpointCredentials
    {
        internal XcImpl.XcVpnEndpointCredentials impl;

        internal static VpnEndpointCredentials New(XcImpl.XcVpnEndpoint ep)
        {
            // There is no null check here, unlike the client-based factories. Whatever the copy
            // returns is wrapped as is.
            XcImpl.XcVpnEndpointCredentials credentials = XcImpl.vpn_endpoint.XcVpnEndpointCopyCredentials(ep);
            return new VpnEndpointCredentials(credentials);
        }

        // XcVpnEndpointCredentials internal.
        private VpnEndpointCredentials(XcImpl.XcVpnEndpointCredentials _impl)
        {
            this.impl = _impl;
        }

        protected VpnEndpointCredentials(IntPtr _impl)
        {
            // The raw pointer is wrapped in ImplShim without a copy, and the finalizer still
            // passes impl to XcVpnEndpointCredentialsDelete.
            this.impl = new ImplShim(_impl);
        }

        ~VpnEndpointCredentials()
        {
            XcImpl.vpn_endpoint_credentials.XcVpnEndpointCredentialsDelete(this.impl);
        }

        // Username for the VPN authentication.
        public string Username
        {
            get
            {
                return XcImpl.vpn_endpoint_credentials.XcVpnEndpointCredentialsGetUsername(this.impl);
            }
        }

        // Password for the VPN authentication.
        public string Password
        {
            get
            {
                return XcImpl.vpn_endpoint_credentials.XcVpnEndpointCredentialsGetPassword(this.impl);
            }
        }
    }
}
