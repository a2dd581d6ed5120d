/*
 * Pairs the managed XcCountry wrapper with the static country bridge to the native country
 * functions. XcCountry holds a native pointer: it either adopts one, or owns a copied __Internal
 * value that it registers in NativeToManagedMap. The country class unwraps wrappers to pointers
 * and calls the Cdecl exports in its nested __Internal. It maps results back to UTF-8-decoded
 * strings, a uint place id, an XcLocationList for the country's locations, or a duplicate
 * XcCountry. Both wrapper-returning calls look up the target type's map before creating a new
 * object.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe partial class XcCountry
    {
        public IntPtr __Instance { get; protected set; }

        /// <summary>
        /// Set only by the value-copy constructor, marking that the unmanaged block behind
        /// __Instance came from __CopyValue.
        /// </summary>
        protected bool __ownsNativeInstance;

        /// <summary>
        /// Keys are native addresses. XcCountryDup reads this map to hand back an existing wrapper
        /// when it sees an address it already knows.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcCountry> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcCountry>();

        /// <summary>
        /// Adopts the pointer as is. It neither takes ownership nor registers the wrapper in
        /// NativeToManagedMap, so a later lookup of that address will not find it.
        /// </summary>
        internal static XcCountry __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcCountry(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcCountry __CreateInstance(global::XcImpl.XcCountry.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcCountry(native, skipVTables);
        }

        private static void* __CopyValue(XcCountry.__Internal native)
        {
            // Allocates exactly one __Internal's size of unmanaged memory and bit-copies the
            // struct into it, so the wrapper no longer depends on the caller's value.
            var ret = Marshal.AllocHGlobal(sizeof(XcCountry.__Internal));
            *(XcCountry.__Internal*) ret = native;
            return ret.ToPointer();
        }

        /// <summary>
        /// Chains to the pointer constructor first, so __Instance is already set when the ownership
        /// flag and the map entry are written.
        /// </summary>
        private XcCountry(XcImpl.XcCountry.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcCountry(void* native, bool skipVTables = false)
        {
            // A null pointer leaves __Instance at IntPtr.Zero.
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }
    }

    public unsafe class country
    {
        /// <summary>
        /// Each declaration takes the country pointer by value under the C calling convention.
        /// </summary>
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_country_get_id")]
            internal static extern global::System.IntPtr XcCountryGetId(global::System.IntPtr country);

            /// <summary>
            /// Returns a plain 32-bit unsigned value, not a pointer, so no zero check applies to
            /// it.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_country_get_place_id")]
            internal static extern uint XcCountryGetPlaceId(global::System.IntPtr country);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_country_get_code")]
            internal static extern global::System.IntPtr XcCountryGetCode(global::System.IntPtr country);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_country_get_name")]
            internal static extern global::System.IntPtr XcCountryGetName(global::System.IntPtr country);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_country_get_icon_path")]
            internal static extern global::System.IntPtr XcCountryGetIconPath(global::System.IntPtr country);

            /// <summary>
            /// Returns a pointer that the managed side wraps as XcLocationList, or zero.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_country_copy_location_list")]
            internal static extern global::System.IntPtr XcCountryCopyLocationList(global::System.IntPtr country);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_country_dup")]
            internal static extern global::System.IntPtr XcCountryDup(global::System.IntPtr country);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_country_delete")]
            internal static extern void XcCountryDelete(global::System.IntPtr country);
        }

        public static string XcCountryGetId(global::XcImpl.XcCountry country)
        {
            // A null wrapper is sent to native code as IntPtr.Zero.
            var __arg0 = ReferenceEquals(country, null) ? global::System.IntPtr.Zero : country.__Instance;
            var __ret = __Internal.XcCountryGetId(__arg0);
            // Zero maps to null; any other address is decoded as UTF-8 up to its first NUL.
            if (__ret == IntPtr.Zero) return null;
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static uint XcCountryGetPlaceId(global::XcImpl.XcCountry country)
        {
            var __arg0 = ReferenceEquals(country, null) ? global::System.IntPtr.Zero : country.__Instance;
            // Whatever uint comes back is returned as is, including for a null country.
            var __ret = __Internal.XcCountryGetPlaceId(__arg0);
            return __ret;
        }

        public static string XcCountryGetCode(global::XcImpl.XcCountry country)
        {
            var __arg0 = ReferenceEquals(country, null) ? global::System.IntPtr.Zero : country.__Instance;
            var __ret = __Internal.XcCountryGetCode(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static string XcCountryGetName(global::XcImpl.XcCountry country)
        {
            var __arg0 = ReferenceEquals(country, null) ? global::System.IntPtr.Zero : country.__Instance;
            var __ret = __Internal.XcCountryGetName(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static string XcCountryGetIconPath(global::XcImpl.XcCountry country)
        {
            var __arg0 = ReferenceEquals(country, null) ? global::System.IntPtr.Zero : country.__Instance;
            var __ret = __Internal.XcCountryGetIconPath(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static global::XcImpl.XcLocationList XcCountryCopyLocationList(global::XcImpl.XcCountry country)
        {
            var __arg0 = ReferenceEquals(country, null) ? global::System.IntPtr.Zero : country.__Instance;
            // The returned list address is resolved through XcLocationList's own map, not
            // XcCountry's.
            var __ret = __Internal.XcCountryCopyLocationList(__arg0);
            global::XcImpl.XcLocationList __result0;
            // Zero gives null, and a list address already in XcLocationList.NativeToManagedMap
            // returns that wrapper. Otherwise XcLocationList.__CreateInstance adopts the address
            // without adding it to the map, so two calls that return the same new address give two
            // distinct wrappers.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (global::XcImpl.XcLocationList.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (global::XcImpl.XcLocationList) global::XcImpl.XcLocationList.NativeToManagedMap[__ret];
            else __result0 = global::XcImpl.XcLocationList.__CreateInstance(__ret);
            return __result0;
        }

        public static global::XcImpl.XcCountry XcCountryDup(global::XcImpl.XcCountry country)
        {
            var __arg0 = ReferenceEquals(country, null) ? global::System.IntPtr.Zero : country.__Instance;
            var __ret = __Internal.XcCountryDup(__arg0);
            global::XcImpl.XcCountry __result0;
            // Same three-way choice as for the location list, but against
            // XcCountry.NativeToManagedMap. A fresh wrapper comes from the pointer constructor,
            // which does not register it.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (global::XcImpl.XcCountry.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (global::XcImpl.XcCountry) global::XcImpl.XcCountry.NativeToManagedMap[__ret];
            else __result0 = global::XcImpl.XcCountry.__CreateInstance(__ret);
            return __result0;
        }

        public static void XcCountryDelete(global::XcImpl.XcCountry country)
        {
            var __arg0 = ReferenceEquals(country, null) ? global::System.IntPtr.Zero : country.__Instance;
            // Only the native delete runs; the wrapper keeps its __Instance and any map entry it
            // had.
            __Internal.XcCountryDelete(__arg0);
        }
    }
}
