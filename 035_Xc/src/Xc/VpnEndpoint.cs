/*
 * Wraps native VPN endpoints as IVpnEndpoint. Host, IP, port, protocol and method name read
 * directly through native getters. Config, SharedSecret, Description and GetOption each receive a
 * newly allocated C string, copy it into a managed string and free the native buffer with XcFree.
 * NewList copies items out of a list that the caller keeps and deletes, and Credentials builds a
 * fresh wrapper on every access.
 */
using System.Collections.Generic;
using XcImpl;

namespace Xc
{

    public partial class VpnEndpoint : IVpnEndpoint
    {
        internal XcImpl.XcVpnEndpoint impl;

        // XcVpnEndpoint internal.
        private VpnEndpoint(XcImpl.XcVpnEndpoint _impl)
        {
            this.impl = _impl;
        }

        protected VpnEndpoint(System.IntPtr _impl)
        {
            this.impl = new ImplShim(_impl);
        }

        ~VpnEndpoint()
        {
            XcImpl.vpn_endpoint.XcVpnEndpointDelete(this.impl);
        }

        internal static List<IVpnEndpoint> NewList(XcImpl.XcVpnEndpointList impl_list)
        {
            // impl_list is not deleted here. The caller deletes it afterwards, and each wrapper
            // owns its own item copy.
            var len = XcImpl.vpn_endpoint_list.XcVpnEndpointListGetCount(impl_list);
            var l = new List<IVpnEndpoint>((int)len);
            for (uint i = 0; i < len; i++)
            {
                XcImpl.XcVpnEndpoint endpoint = XcImpl.vpn_endpoint_list.XcVpnEndpointListCopyItemAtIndex(impl_list, i);
                l.Add(new VpnEndpoint(endpoint));
            }
            return l;
        }

        public string LocationName
        {
            get
            {
                return XcImpl.vpn_endpoint.XcVpnEndpointGetLocationName(this.impl);
            }
        }

        public string Host
        {
            get
            {
                return XcImpl.vpn_endpoint.XcVpnEndpointGetHost(this.impl);
            }
        }

        public string IP
        {
            get
            {
                return XcImpl.vpn_endpoint.XcVpnEndpointGetIp(this.impl);
            }
        }

        public ushort Port
        {
            get
            {
                return XcImpl.vpn_endpoint.XcVpnEndpointGetPort(this.impl);
            }
        }

        public VpnProtocol Protocol
        {
            get
            {
                // The native value is cast straight to VpnProtocol without a range check, so an
                // unknown value appears as an unnamed enum value.
                return (VpnProtocol)XcImpl.vpn_endpoint.XcVpnEndpointGetProtocol(this.impl);
            }
        }

        public string ObfsMethodName
        {
            get
            {
                return XcImpl.vpn_endpoint.XcVpnEndpointGetObfsMethodName(this.impl);
            }
        }

        public string Config
        {
            get
            {
                unsafe
                {
                    sbyte* ptr = XcImpl.vpn_endpoint.XcVpnEndpointCopyConfig(this.impl);
                    // A null pointer is returned as null, and XcFree is not called for it.
                    if (ptr == null)
                    {
                        return null;
                    }
                    // new String(sbyte*) reads up to the terminating zero byte and copies the text
                    // into managed memory.
                    var config = new System.String(ptr);
                    // Freed only after the managed copy exists. Freeing first would leave the
                    // String constructor reading released memory.
                    XcImpl.fenvelix.XcFree(new System.IntPtr(ptr));
                    return config;
                }
            }
        }

        public string SharedSecret
        {
            get
            {
                unsafe
                {
                    sbyte* ptr = XcImpl.vpn_endpoint.XcVpnEndpointCopySharedSecret(this.impl);
                    if (ptr == null)
                    {
                        return null;
                    }
                    // Same copy-then-free order as Config, so the value survives only as an
                    // ordinary managed string once the native buffer is released.
                    var secret = new System.String(ptr);
                    XcImpl.fenvelix.XcFree(new System.IntPtr(ptr));
                    return secret;
                }
            }
        }

        public string Description
        {
            get
            {
                unsafe
                {
                    sbyte* ptr = XcImpl.vpn_endpoint.XcVpnEndpointCopyDescription(this.impl);
                    if (ptr == null)
                    {
                        return null;
                    }
                    var description = new System.String(ptr);
                    XcImpl.fenvelix.XcFree(new System.IntPtr(ptr));
                    return description;
                }
            }
        }

        public IVpnEndpointCredentials Credentials
        {
            get
            {
                // Every read copies the credentials again and returns a new wrapper, so callers
                // reading several fields should keep one instance.
                return VpnEndpointCredentials.New(this.impl);
            }
        }

        public string GetOption(string o)
        {
            unsafe
            {
                // o is passed as the option name. A null pointer back yields null; otherwise the
                // text is copied and the buffer freed, as in Config.
                sbyte* ptr = XcImpl.vpn_endpoint.XcVpnEndpointCopyOption(this.impl, o);
                if (ptr == null)
                {
                    return null;
                }
                var optionVal = new System.String(ptr);
                XcImpl.fenvelix.XcFree(new System.IntPtr(ptr));
                return optionVal;
            }
        }
    }
}
