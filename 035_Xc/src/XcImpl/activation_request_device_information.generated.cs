/*
 * Creates a native device-information object, sets its text fields and deletes it, with each call
 * going to a Cdecl export in the nested __Internal struct. Creation turns the returned address
 * into a wrapper: zero gives null, an address already in NativeToManagedMap gives the stored
 * wrapper, and any other address gives a new non-owning wrapper. The setters reduce a wrapper to
 * its __Instance, using IntPtr.Zero for null, and pass strings as null-terminated UTF-8. The
 * resulting wrapper is what activation_request.XcActivationRequestSetDeviceInformation takes.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe class activation_request_device_information
    {
        /// <summary>
        /// Create a new device information object.
        /// </summary>
        public static XcImpl.XcActivationRequestDeviceInformationRef XcActivationRequestDeviceInformationNew()
        {
            // The export hands back a raw address; no ownership is recorded on the managed side at
            // this point.
            var __ret = __Internal.XcActivationRequestDeviceInformationNew();
            XcActivationRequestDeviceInformationRef __result0;
            // A zero address yields null instead of a wrapper whose __Instance is IntPtr.Zero.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (XcActivationRequestDeviceInformationRef.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (XcActivationRequestDeviceInformationRef) XcActivationRequestDeviceInformationRef.NativeToManagedMap[__ret];
            else __result0 = XcActivationRequestDeviceInformationRef.__CreateInstance(__ret);
            // For example, if the map already holds a wrapper W for address 0x1000, a call
            // returning 0x1000 gives back W itself. A new address gives a fresh wrapper, which
            // __CreateInstance(IntPtr) does not add to the map.
            return __result0;
        }

        /// <summary>
        /// Set the manufacturer of the device.
        /// </summary>
        public static void XcActivationRequestDeviceInformationSetManufacturer(XcActivationRequestDeviceInformationRef device_information, string manufacturer)
        {
            // A null wrapper is forwarded as IntPtr.Zero; manufacturer becomes a temporary UTF-8
            // copy for the call.
            var __arg0 = device_information is null ? IntPtr.Zero : device_information.__Instance;
            __Internal.XcActivationRequestDeviceInformationSetManufacturer(__arg0, manufacturer);
        }

        /// <summary>
        /// Set the BIOS id/serial number of the device.
        /// </summary>
        public static void XcActivationRequestDeviceInformationSetBiosId(XcActivationRequestDeviceInformationRef device_information, string bios_id)
        {
            // bios_id is sent as text exactly as given; no format check happens here.
            var __arg0 = device_information is null ? IntPtr.Zero : device_information.__Instance;
            __Internal.XcActivationRequestDeviceInformationSetBiosId(__arg0, bios_id);
        }

        /// <summary>
        /// Set the OS platform name in device information.
        /// </summary>
        public static void XcActivationRequestDeviceInformationSetPlatform(XcActivationRequestDeviceInformationRef device_information, string platform)
        {
            var __arg0 = device_information is null ? IntPtr.Zero : device_information.__Instance;
            __Internal.XcActivationRequestDeviceInformationSetPlatform(__arg0, platform);
        }

        /// <summary>
        /// Set the OEM for the specific device (if any).
        /// </summary>
        public static void XcActivationRequestDeviceInformationSetOem(XcActivationRequestDeviceInformationRef device_information, string oem)
        {
            // oem may be null, which the marshaller passes as a null pointer.
            var __arg0 = device_information is null ? IntPtr.Zero : device_information.__Instance;
            __Internal.XcActivationRequestDeviceInformationSetOem(__arg0, oem);
        }

        /// <summary>
        /// Delete/destroy a device information object.
        /// </summary>
        public static void XcActivationRequestDeviceInformationDelete(XcActivationRequestDeviceInformationRef device_information)
        {
            // Only the address is forwarded, and the wrapper keeps its __Instance. Any map entry
            // for that address also remains, so a later New returning the same address would get
            // this old wrapper back.
            var __arg0 = device_information is null ? IntPtr.Zero : device_information.__Instance;
            __Internal.XcActivationRequestDeviceInformationDelete(__arg0);
        }

        public struct __Internal
        {
            /// <summary>
            /// Returns the native address as IntPtr so the managed caller can choose between null,
            /// a cached wrapper or a new one.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_device_information_new")]
            internal static extern global::System.IntPtr XcActivationRequestDeviceInformationNew();

            /// <summary>
            /// The setter declarations share one shape: the object address first, then the value as
            /// LPUTF8Str.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_device_information_set_manufacturer")]
            internal static extern void XcActivationRequestDeviceInformationSetManufacturer(global::System.IntPtr device_information, [MarshalAs(UnmanagedType.LPUTF8Str)] string manufacturer);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_device_information_set_bios_id")]
            internal static extern void XcActivationRequestDeviceInformationSetBiosId(global::System.IntPtr device_information, [MarshalAs(UnmanagedType.LPUTF8Str)] string bios_id);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_device_information_set_platform")]
            internal static extern void XcActivationRequestDeviceInformationSetPlatform(global::System.IntPtr device_information, [MarshalAs(UnmanagedType.LPUTF8Str)] string platform);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_device_information_set_oem")]
            internal static extern void XcActivationRequestDeviceInformationSetOem(global::System.IntPtr device_information, [MarshalAs(UnmanagedType.LPUTF8Str)] string oem);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_device_information_delete")]
            internal static extern void XcActivationRequestDeviceInformationDelete(global::System.IntPtr device_information);
        }
    }
}
