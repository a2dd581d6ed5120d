// Opaque native handle types of the native client library's C header, as CppSharp generates them:
// the structs are declared but not defined in the header, so their layout is empty.
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace XcImpl
{
    public unsafe partial class XcActivationRequestDeviceInformationRef
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcActivationRequestRef
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcAutoUpdateT
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcClient
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcClientInfo
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcConnStatus
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcContinent
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcContinentList
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcCountry
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcCredentials
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcInAppMessage
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcLocation
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcLocationList
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcSoldavelMgrT
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcSubscription
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcTrackingEventRefT
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcVpnRoot
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcVpnSession
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcWebSignInRequestRef
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    public unsafe partial class XcWebSignInToken
    {
        [StructLayout(LayoutKind.Explicit, Size = 0)]
        public partial struct __Internal
        {
        }
    }

    namespace Xc
    {
        public unsafe partial class IActivationRequest
        {
            [StructLayout(LayoutKind.Explicit, Size = 0)]
            public partial struct __Internal
            {
            }
        }

        public unsafe partial class IAutoUpdate
        {
            [StructLayout(LayoutKind.Explicit, Size = 0)]
            public partial struct __Internal
            {
            }
        }

        public unsafe partial class IClientInfo
        {
            [StructLayout(LayoutKind.Explicit, Size = 0)]
            public partial struct __Internal
            {
            }
        }

        public unsafe partial class IConnStatus
        {
            [StructLayout(LayoutKind.Explicit, Size = 0)]
            public partial struct __Internal
            {
            }
        }

        public unsafe partial class ICountry
        {
            [StructLayout(LayoutKind.Explicit, Size = 0)]
            public partial struct __Internal
            {
            }
        }

        public unsafe partial class ICredentials
        {
            [StructLayout(LayoutKind.Explicit, Size = 0)]
            public partial struct __Internal
            {
            }
        }

        public unsafe partial class IInAppMessage
        {
            [StructLayout(LayoutKind.Explicit, Size = 0)]
            public partial struct __Internal
            {
            }
        }

        public unsafe partial class ILocation
        {
            [StructLayout(LayoutKind.Explicit, Size = 0)]
            public partial struct __Internal
            {
            }
        }
    }

    /// <summary>
    /// Wraps the library's own free function. Memory that the library allocates and hands out is
    /// released through XcFree, one call per allocation; freeing the same pointer twice, or a
    /// pointer the library did not allocate, is undefined in C.
    /// </summary>
    public unsafe class xvclient
    {
        /// <summary>
        /// <para>Frees memory that the library allocated and handed to the caller.</para>
        /// </summary>
        public static void XcFree(IntPtr pointer)
        {
            // The public method only forwards the pointer to the raw import, keeping the same
            // shape as the other generated wrappers, where each nested __Internal holds the native
            // declarations.
            __Internal.XcFree(pointer);
        }

        /// <summary>
        /// This struct has no fields and serves only as a holder for the extern declaration.
        /// </summary>
        public struct __Internal
        {
            /// <summary>
            /// The runtime loads libxvclient.dll on the first call and resolves the exact export
            /// name xc_free. A missing DLL raises DllNotFoundException and a missing export raises
            /// EntryPointNotFoundException at that call. The Cdecl setting must match the header.
            /// Under the .NET Framework, SuppressUnmanagedCodeSecurity skips the per-call security
            /// stack walk.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_free")]
            internal static extern void XcFree(global::System.IntPtr pointer);
        }
    }
}
