using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace XcImpl
{
    /// <summary>
    /// These static methods are thin forwarders: each one converts the wrapper to its native
    /// pointer and calls the matching export.
    /// </summary>
    public class country_list
    {
        /// <summary>
        /// <para>Returns the number of countries in a country list.</para>
        /// </summary>
        /// <param name="country_list">Possibly null pointer to a country list.</param>
        public static ulong XcCountryListGetCount(XcCountryList country_list)
        {
            // A null wrapper is passed as a zero pointer, so the native function must accept null.
            // __Instance is also zero for a wrapper built from a null pointer.
            var __arg0 = country_list is null ? System.IntPtr.Zero : (global::System.IntPtr) country_list.__Instance;
            var __ret = __Internal.XcCountryListGetCount(__arg0);
            return __ret;
        }

        /// <summary>
        /// <para>Copies the country at the given index to the caller.</para>
        /// </summary>
        /// <param name="country_list">
        /// <para>Possibly null pointer to a country list.</para>
        /// </param>
        /// <param name="index">
        /// <para>Index by which to select the country.</para>
        /// </param>
        public static XcCountry XcCountryListCopyItemAtIndex(XcCountryList country_list, ulong index)
        {
            // A null list becomes a zero pointer. The index is passed through unchecked, so range
            // handling is left to the native side; use XcCountryListGetCount for the upper bound.
            var __arg0 = country_list is null ? System.IntPtr.Zero : (global::System.IntPtr) country_list.__Instance;
            // The returned country is a copy owned by the caller.
            var __ret = __Internal.XcCountryListCopyItemAtIndex(__arg0, index);
            XcCountry __result0;
            // A zero pointer from the native side becomes null, so callers must check for null
            // before passing the result on.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (XcCountry.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (XcCountry) XcCountry.NativeToManagedMap[__ret];
            else __result0 = XcCountry.__CreateInstance(__ret);
            return __result0;
        }

        /// <summary>
        /// <para>Deletes a country list.</para>
        /// </summary>
        /// <param name="country_list">Possibly null pointer to a country list.</param>
        public static void XcCountryListDelete(XcCountryList country_list)
        {
            var __arg0 = country_list is null ? System.IntPtr.Zero : (global::System.IntPtr) country_list.__Instance;
            // After this call the wrapper still holds the old address in __Instance and may still
            // be registered in NativeToManagedMap. Do not pass it to any other call afterwards.
            __Internal.XcCountryListDelete(__arg0);
        }

        public struct __Internal
        {
            /// <summary>
            /// Skips the runtime security stack walk on each native call, which only matters on
            /// runtimes that enforce code access security.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_country_list_get_count")]
            internal static extern ulong XcCountryListGetCount(global::System.IntPtr country_list);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_country_list_copy_item_at_index")]
            internal static extern global::System.IntPtr XcCountryListCopyItemAtIndex(global::System.IntPtr country_list, ulong index);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_country_list_delete")]
            internal static extern void XcCountryListDelete(global::System.IntPtr country_list);
        }
    }

    /// <summary>
    /// <para>A continent contains a list of countries where VPN servers are deployed.</para>
    /// </summary>
    public unsafe partial class XcContinent
    {
        public global::System.IntPtr __Instance { get; protected set; }

        /// <summary>
        /// Set to true only by the constructor that copies an __Internal value into memory
        /// allocated by this class. Wrappers made from a native pointer leave it false.
        /// </summary>
        protected bool __ownsNativeInstance;

        internal static new global::XcImpl.XcContinent __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            // Wraps the pointer as it is, without copying it, registering it or taking ownership.
            return new global::XcImpl.XcContinent(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcContinent __CreateInstance(global::XcImpl.XcContinent.__Internal native, bool skipVTables = false)
        {
            // Copies the struct into newly allocated memory and registers the wrapper under that
            // new address.
            return new global::XcImpl.XcContinent(native, skipVTables);
        }

        private static void* __CopyValue(global::XcImpl.XcContinent.__Internal native)
        {
            // Allocates unmanaged memory of exactly sizeof(__Internal) and copies the struct into
            // it. This memory comes from the global heap and is separate from any native
            // allocation.
            var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcContinent.__Internal));
            *(global::XcImpl.XcContinent.__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcContinent(global::XcImpl.XcContinent.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            // Marks that this wrapper holds its own copy, and registers that copy's address so
            // later lookups return this same object.
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// Wraps an existing native pointer without copying it and without registering it in
        /// NativeToManagedMap.
        /// </summary>
        protected XcContinent(void* native, bool skipVTables = false)
        {
            // A null pointer leaves __Instance at zero. Any call made with such a wrapper passes a
            // null pointer to the native side.
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        /// <summary>
        /// This map is keyed by native address and shared by all threads. It is safe for concurrent
        /// access, but the check-then-read in the copy methods is two separate operations.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcContinent> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcContinent>();
    }

    /// <summary>
    /// Getters return managed copies of native strings, while copy methods return native objects
    /// that the caller must release with the matching Delete.
    /// </summary>
    public class continent
    {
        /// <summary>
        /// <para>Returns the continent's ID.</para>
        /// </summary>
        /// <param name="continent">Possibly null pointer to a continent.</param>
        public static unsafe string XcContinentGetId(XcContinent continent)
        {
            var __arg0 = continent is null ? System.IntPtr.Zero : (global::System.IntPtr) continent.__Instance;
            var __ret = __Internal.XcContinentGetId(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __retPtr = (byte*) __ret;
            int __length = 0;
            while (*(__retPtr++) != 0) __length++;
            // Decodes exactly the counted bytes as UTF-8 into a new managed string. The native
            // buffer is not freed here and is not referenced after this call returns.
            return Encoding.UTF8.GetString((byte*) __ret, __length);
        }

        /// <summary>
        /// <para>Returns the continent's name.</para>
        /// </summary>
        /// <param name="continent">Possibly null pointer to a continent.</param>
        public static unsafe string XcContinentGetName(XcContinent continent)
        {
            var __arg0 = continent is null ? System.IntPtr.Zero : (global::System.IntPtr) continent.__Instance;
            var __ret = __Internal.XcContinentGetName(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __retPtr = (byte*) __ret;
            int __length = 0;
            while (*(__retPtr++) != 0) __length++;
            return Encoding.UTF8.GetString((byte*) __ret, __length);
        }

        /// <summary>
        /// <para>Copies the list of countries in a continent to the caller.</para>
        /// </summary>
        /// <param name="continent">Possibly null pointer to a continent.</param>
        public static XcCountryList XcContinentCopyCountryList(XcContinent continent)
        {
            var __arg0 = continent is null ? System.IntPtr.Zero : (global::System.IntPtr) continent.__Instance;
            // The returned list is a copy owned by the caller, which must release it with
            // XcCountryListDelete.
            var __ret = __Internal.XcContinentCopyCountryList(__arg0);
            XcCountryList __result0;
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (XcCountryList.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (XcCountryList) XcCountryList.NativeToManagedMap[__ret];
            else __result0 = XcCountryList.__CreateInstance(__ret);
            return __result0;
        }

        /// <summary>
        /// <para>Deletes a continent.</para>
        /// </summary>
        /// <param name="continent">Possibly null pointer to a continent.</param>
        public static void XcContinentDelete(XcContinent continent)
        {
            var __arg0 = continent is null ? System.IntPtr.Zero : (global::System.IntPtr) continent.__Instance;
            // After deletion the wrapper keeps the stale address. Do not reuse it, and do not call
            // this twice for the same continent.
            __Internal.XcContinentDelete(__arg0);
        }

        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_continent_get_id")]
            internal static extern global::System.IntPtr XcContinentGetId(global::System.IntPtr continent);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_continent_get_name")]
            internal static extern global::System.IntPtr XcContinentGetName(global::System.IntPtr continent);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_continent_copy_country_list")]
            internal static extern global::System.IntPtr XcContinentCopyCountryList(global::System.IntPtr continent);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_continent_delete")]
            internal static extern void XcContinentDelete(global::System.IntPtr continent);
        }
    }

    /// <summary>
    /// <para>Manages the continent list within a vpn root state object.</para>
    /// </summary>
    public unsafe partial class XcContinentList
    {
        public global::System.IntPtr __Instance { get; protected set; }

        protected bool __ownsNativeInstance;

        internal static new global::XcImpl.XcContinentList __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcContinentList(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcContinentList __CreateInstance(global::XcImpl.XcContinentList.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcContinentList(native, skipVTables);
        }

        private static void* __CopyValue(global::XcImpl.XcContinentList.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcContinentList.__Internal));
            *(global::XcImpl.XcContinentList.__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcContinentList(global::XcImpl.XcContinentList.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcContinentList(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcContinentList> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcContinentList>();
    }

    public class continent_list
    {
        /// <summary>
        /// <para>Returns the number of continents in a continent list.</para>
        /// </summary>
        /// <param name="continent_list">
        /// <para>Possibly null pointer to a continent list.</para>
        /// </param>
        public static ulong XcContinentListGetCount(XcContinentList continent_list)
        {
            var __arg0 = continent_list is null ? System.IntPtr.Zero : (global::System.IntPtr) continent_list.__Instance;
            var __ret = __Internal.XcContinentListGetCount(__arg0);
            return __ret;
        }

        /// <summary>
        /// <para>Copies the continent at the given index to the caller.</para>
        /// </summary>
        /// <param name="continent_list">Possibly null pointer to a continent list.</param>
        /// <param name="index">
        /// <para>Index by which to select the continent.</para>
        /// </param>
        public static XcContinent XcContinentListCopyItemAtIndex(XcContinentList continent_list, ulong index)
        {
            // The index is passed through unchecked; use XcContinentListGetCount for the upper
            // bound.
            var __arg0 = continent_list is null ? System.IntPtr.Zero : (global::System.IntPtr) continent_list.__Instance;
            // The returned continent is a copy owned by the caller, which must release it with
            // XcContinentDelete.
            var __ret = __Internal.XcContinentListCopyItemAtIndex(__arg0, index);
            XcContinent __result0;
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (XcContinent.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (XcContinent) XcContinent.NativeToManagedMap[__ret];
            else __result0 = XcContinent.__CreateInstance(__ret);
            return __result0;
        }

        /// <summary>
        /// <para>Deletes a continent list.</para>
        /// </summary>
        /// <param name="continent_list">
        /// <para>Possibly null pointer to a continent list.</para>
        /// </param>
        public static void XcContinentListDelete(XcContinentList continent_list)
        {
            var __arg0 = continent_list is null ? System.IntPtr.Zero : (global::System.IntPtr) continent_list.__Instance;
            // After deletion the wrapper keeps the stale address. Do not reuse it or any wrapper
            // mapped to the same address.
            __Internal.XcContinentListDelete(__arg0);
        }

        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_continent_list_get_count")]
            internal static extern ulong XcContinentListGetCount(global::System.IntPtr continent_list);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_continent_list_copy_item_at_index")]
            internal static extern global::System.IntPtr XcContinentListCopyItemAtIndex(global::System.IntPtr continent_list, ulong index);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_continent_list_delete")]
            internal static extern void XcContinentListDelete(global::System.IntPtr continent_list);
        }
    }

    /// <summary>
    /// <para>The root containers a list of continents with their countries, as well as a</para>
    /// <para>list of recommended countries.</para>
    /// </summary>
    public unsafe partial class XcVpnRoot
    {
        public global::System.IntPtr __Instance { get; protected set; }

        protected bool __ownsNativeInstance;

        internal static new global::XcImpl.XcVpnRoot __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcVpnRoot(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcVpnRoot __CreateInstance(global::XcImpl.XcVpnRoot.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcVpnRoot(native, skipVTables);
        }

        private static void* __CopyValue(global::XcImpl.XcVpnRoot.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcVpnRoot.__Internal));
            *(global::XcImpl.XcVpnRoot.__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcVpnRoot(global::XcImpl.XcVpnRoot.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcVpnRoot(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcVpnRoot> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcVpnRoot>();
    }

    public class vpn_root
    {
        /// <summary>
        /// <para>Copies the list of continents to the caller.</para>
        /// <para>If the library user has not loaded the root's continent list,</para>
        /// <para>this will not return anything.</para>
        /// </summary>
        /// <param name="root">Possibly null pointer to a vpn root.</param>
        public static XcContinentList XcVpnRootCopyContinentList(XcVpnRoot root)
        {
            var __arg0 = root is null ? System.IntPtr.Zero : (global::System.IntPtr) root.__Instance;
            // The returned list is a copy owned by the caller, which must release it with
            // XcContinentListDelete.
            var __ret = __Internal.XcVpnRootCopyContinentList(__arg0);
            XcContinentList __result0;
            // Per the summary, a zero result is expected when the continent list has not been
            // loaded, and it is returned as null.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (XcContinentList.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (XcContinentList) XcContinentList.NativeToManagedMap[__ret];
            else __result0 = XcContinentList.__CreateInstance(__ret);
            return __result0;
        }

        /// <summary>
        /// <para>Copies the list of recommended countries to the caller.</para>
        /// <para>If the library user has not loaded the root's recommended list,</para>
        /// <para>this will not return anything.</para>
        /// </summary>
        /// <param name="root">Possibly null pointer to a vpn root.</param>
        public static XcCountryList XcVpnRootCopyRecommendedList(XcVpnRoot root)
        {
            var __arg0 = root is null ? System.IntPtr.Zero : (global::System.IntPtr) root.__Instance;
            // The returned list is a copy owned by the caller, which must release it with
            // XcCountryListDelete.
            var __ret = __Internal.XcVpnRootCopyRecommendedList(__arg0);
            XcCountryList __result0;
            // Per the summary, a zero result is expected when the recommended list has not been
            // loaded, and it is returned as null.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (XcCountryList.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (XcCountryList) XcCountryList.NativeToManagedMap[__ret];
            else __result0 = XcCountryList.__CreateInstance(__ret);
            return __result0;
        }

        /// <summary>
        /// <para>Deletes a VPN root state object</para>
        /// </summary>
        /// <param name="root">Possibly null pointer to a vpn root.</param>
        public static void XcVpnRootDelete(XcVpnRoot root)
        {
            var __arg0 = root is null ? System.IntPtr.Zero : (global::System.IntPtr) root.__Instance;
            // After deletion the wrapper keeps the stale address. Do not reuse it for further copy
            // calls.
            __Internal.XcVpnRootDelete(__arg0);
        }

        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_root_copy_continent_list")]
            internal static extern global::System.IntPtr XcVpnRootCopyContinentList(global::System.IntPtr root);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_root_copy_recommended_list")]
            internal static extern global::System.IntPtr XcVpnRootCopyRecommendedList(global::System.IntPtr root);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_root_delete")]
            internal static extern void XcVpnRootDelete(global::System.IntPtr root);
        }
    }

    /// <summary>
    /// <para>Represents a managed session with the headend.</para>
    /// </summary>
    public unsafe partial class XcVpnSession
    {
        public global::System.IntPtr __Instance { get; protected set; }

        protected bool __ownsNativeInstance;

        internal static new global::XcImpl.XcVpnSession __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcVpnSession(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcVpnSession __CreateInstance(global::XcImpl.XcVpnSession.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcVpnSession(native, skipVTables);
        }

        private static void* __CopyValue(global::XcImpl.XcVpnSession.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcVpnSession.__Internal));
            *(global::XcImpl.XcVpnSession.__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcVpnSession(global::XcImpl.XcVpnSession.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcVpnSession(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcVpnSession> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcVpnSession>();
    }

    public class vpn_session
    {
        /// <summary>
        /// <para>Requests permission to connect from the management component.</para>
        /// <para>When the management component is ready to provide new credentials,</para>
        /// <para>the done_cb will be invoked to indicate that the client may request</para>
        /// <para>credentials on the next heartbeat.</para>
        /// </summary>
        /// <param name="session">Possibly null pointer to a vpn session.</param>
        /// <param name="context">
        /// <para>Opaque pointer that will passed to done_cb</para>
        /// </param>
        /// <param name="done_cb">Callback that accepts vpn root state.</param>
        public static void XcVpnSessionRequestPermissionToConnect(XcVpnSession session, IntPtr context, XcVpnSessionConnectPermissionCb done_cb)
        {
            var __arg0 = session is null ? System.IntPtr.Zero : (global::System.IntPtr) session.__Instance;
            // Only a raw function pointer reaches the native side, and nothing here holds a
            // reference to done_cb. The caller must keep the delegate reachable until the native
            // side has invoked it, or the garbage collector may reclaim it and leave that pointer
            // dangling. A null delegate is passed as a zero pointer.
            var __arg2 = ReferenceEquals(done_cb, null) ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            // Returns as soon as the native call returns. Completion is signalled only through
            // done_cb, which receives the same context value.
            __Internal.XcVpnSessionRequestPermissionToConnect(__arg0, context, __arg2);
        }

        /// <summary>
        /// <para>Heartbeat to determine if the session is still valid on the server.</para>
        /// <para>The library user should invoke this on a consistent basis. RECOMMENDED: @60 seconds.</para>
        /// </summary>
        /// <param name="session">Possibly null pointer to a vpn session.</param>
        public static void XcVpnSessionHeartbeat(XcVpnSession session)
        {
            var __arg0 = session is null ? System.IntPtr.Zero : (global::System.IntPtr) session.__Instance;
            // Per the summary, call this on a steady interval, for example every 60 seconds. A
            // null session is passed as a zero pointer.
            __Internal.XcVpnSessionHeartbeat(__arg0);
        }

        /// <summary>
        /// <para>Disconnects the session, when the provida callback is invoked the VPN</para>
        /// <para>application can attempt closing resources.</para>
        /// </summary>
        /// <param name="session">Possibly null pointer to a vpn session.</param>
        /// <param name="context">
        /// <para>Opaque pointer that will passed to done_cb</para>
        /// </param>
        /// <param name="done_cb">Callback that accepts vpn root state.</param>
        public static void XcVpnSessionDisconnected(XcVpnSession session, IntPtr context, XcVpnSessionDisconnectCb done_cb)
        {
            var __arg0 = session is null ? System.IntPtr.Zero : (global::System.IntPtr) session.__Instance;
            // Only a raw function pointer reaches the native side, so the caller must keep done_cb
            // reachable until it has been invoked. A null delegate is passed as a zero pointer.
            var __arg2 = ReferenceEquals(done_cb, null) ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            // Completion is signalled through done_cb with the same context value. Resources tied
            // to the session should be closed only after that callback has run.
            __Internal.XcVpnSessionDisconnected(__arg0, context, __arg2);
        }

        /// <summary>
        /// <para>Deletes a vpn session.</para>
        /// </summary>
        /// <param name="session">Possibly null pointer to a vpn session.</param>
        public static void XcVpnSessionDelete(XcVpnSession session)
        {
            var __arg0 = session is null ? System.IntPtr.Zero : (global::System.IntPtr) session.__Instance;
            // Deleting the session leaves the wrapper's address stale. Callbacks already handed to
            // the native side must not outlive their delegates.
            __Internal.XcVpnSessionDelete(__arg0);
        }

        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_session_request_permission_to_connect")]
            internal static extern void XcVpnSessionRequestPermissionToConnect(global::System.IntPtr session, global::System.IntPtr context, global::System.IntPtr done_cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_session_heartbeat")]
            internal static extern void XcVpnSessionHeartbeat(global::System.IntPtr session);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_session_disconnected")]
            internal static extern void XcVpnSessionDisconnected(global::System.IntPtr session, global::System.IntPtr context, global::System.IntPtr done_cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_session_delete")]
            internal static extern void XcVpnSessionDelete(global::System.IntPtr session);
        }
    }

    /// <summary>
    /// <para>An outbound web sign-in request object.</para>
    /// </summary>
    public unsafe partial class XcWebSignInRequestRef
    {
        public global::System.IntPtr __Instance { get; protected set; }

        protected bool __ownsNativeInstance;

        internal static new global::XcImpl.XcWebSignInRequestRef __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcWebSignInRequestRef(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcWebSignInRequestRef __CreateInstance(global::XcImpl.XcWebSignInRequestRef.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcWebSignInRequestRef(native, skipVTables);
        }

        private static void* __CopyValue(global::XcImpl.XcWebSignInRequestRef.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcWebSignInRequestRef.__Internal));
            *(global::XcImpl.XcWebSignInRequestRef.__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcWebSignInRequestRef(global::XcImpl.XcWebSignInRequestRef.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcWebSignInRequestRef(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcWebSignInRequestRef> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcWebSignInRequestRef>();
    }

    public class web_sign_in_request
    {
        /// <summary>
        /// <para>Sets the device or host name.</para>
        /// </summary>
        /// <param name="request">Possibly null pointer to a web-signin request.</param>
        /// <param name="device_name">
        /// <para>Null-terminated string name associated with the system.</para>
        /// </param>
        public static void XcWebSignInRequestSetDeviceName(XcWebSignInRequestRef request, string device_name)
        {
            var __arg0 = request is null ? System.IntPtr.Zero : (global::System.IntPtr) request.__Instance;
            // The string is marshalled as a NUL-terminated UTF-8 buffer that exists only for the
            // duration of the call. A null string is passed as a null pointer.
            __Internal.XcWebSignInRequestSetDeviceName(__arg0, device_name);
        }

        /// <summary>
        /// <para>Sets the operating system name.</para>
        /// </summary>
        /// <param name="request">Possibly null pointer to a web-signin request.</param>
        /// <param name="os_name">
        /// <para>Null-terminated string name associated with the underlying operaiting system.</para>
        /// </param>
        public static void XcWebSignInRequestSetOsName(XcWebSignInRequestRef request, string os_name)
        {
            var __arg0 = request is null ? System.IntPtr.Zero : (global::System.IntPtr) request.__Instance;
            __Internal.XcWebSignInRequestSetOsName(__arg0, os_name);
        }

        /// <summary>
        /// <para>Sets the operating version.</para>
        /// </summary>
        /// <param name="request">Possibly null pointer to a web-signin request.</param>
        /// <param name="os_version">
        /// <para>Null-terminated string value associated with the underlying operaiting system.</para>
        /// </param>
        public static void XcWebSignInRequestSetOsVersion(XcWebSignInRequestRef request, string os_version)
        {
            var __arg0 = request is null ? System.IntPtr.Zero : (global::System.IntPtr) request.__Instance;
            __Internal.XcWebSignInRequestSetOsVersion(__arg0, os_version);
        }

        /// <summary>
        /// <para>Deletes a web-signin request.</para>
        /// </summary>
        /// <param name="request">Possibly null pointer to a web-signin request.</param>
        public static void XcWebSignInRequestDelete(XcWebSignInRequestRef request)
        {
            var __arg0 = request is null ? System.IntPtr.Zero : (global::System.IntPtr) request.__Instance;
            // After deletion the wrapper keeps the stale address and must not be passed to the
            // setters.
            __Internal.XcWebSignInRequestDelete(__arg0);
        }

        public struct __Internal
        {
            /// <summary>
            /// LPUTF8Str converts the managed UTF-16 string to UTF-8 with a trailing zero byte,
            /// which matches the NUL-terminated parameter the documentation describes.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_web_sign_in_request_set_device_name")]
            internal static extern void XcWebSignInRequestSetDeviceName(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string device_name);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_web_sign_in_request_set_os_name")]
            internal static extern void XcWebSignInRequestSetOsName(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string os_name);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_web_sign_in_request_set_os_version")]
            internal static extern void XcWebSignInRequestSetOsVersion(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string os_version);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_web_sign_in_request_delete")]
            internal static extern void XcWebSignInRequestDelete(global::System.IntPtr request);
        }
    }

    /// <summary>
    /// <para>Abstract token type for web-signin. This type is created and exposed</para>
    /// <para>within a web-signin complete callback invocation.</para>
    /// </summary>
    public unsafe partial class XcWebSignInToken
    {
        public global::System.IntPtr __Instance { get; protected set; }

        protected bool __ownsNativeInstance;

        internal static new global::XcImpl.XcWebSignInToken __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcWebSignInToken(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcWebSignInToken __CreateInstance(global::XcImpl.XcWebSignInToken.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcWebSignInToken(native, skipVTables);
        }

        private static void* __CopyValue(global::XcImpl.XcWebSignInToken.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcWebSignInToken.__Internal));
            *(global::XcImpl.XcWebSignInToken.__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcWebSignInToken(global::XcImpl.XcWebSignInToken.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcWebSignInToken(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcWebSignInToken> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcWebSignInToken>();
    }

    public class web_sign_in_token
    {
        /// <summary>
        /// <para>Deletes a web-signin token object.</para>
        /// </summary>
        /// <param name="token">Possibly null pointer to a web-signin token.</param>
        public static void XcWebSignInTokenDelete(XcWebSignInToken token)
        {
            var __arg0 = token is null ? System.IntPtr.Zero : (global::System.IntPtr) token.__Instance;
            // After deletion the wrapper keeps the stale address and must not be reused.
            __Internal.XcWebSignInTokenDelete(__arg0);
        }

        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_web_sign_in_token_delete")]
            internal static extern void XcWebSignInTokenDelete(global::System.IntPtr token);
        }
    }

    /// <summary>
    /// <para>The SOLDAVEL manager is the primary interface to all SDK operations.</para>
    /// <para>It serves as the main entry point to all other APIs. The user must</para>
    /// <para>provide their own TLS connection for use by SOLDAVEL. As such, they should</para>
    /// <para>also provide certificates and other necessary 'fixed' information for</para>
    /// <para>host verification purposes.</para>
    /// </summary>
    public unsafe partial class XcSoldavelMgrT
    {
        /// <summary>
        /// Like the other wrappers, __Instance is zero when the wrapper was built from a null
        /// pointer.
        /// </summary>
        public global::System.IntPtr __Instance { get; protected set; }

        protected bool __ownsNativeInstance;

        internal static new global::XcImpl.XcSoldavelMgrT __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcSoldavelMgrT(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcSoldavelMgrT __CreateInstance(global::XcImpl.XcSoldavelMgrT.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcSoldavelMgrT(native, skipVTables);
        }

        private static void* __CopyValue(global::XcImpl.XcSoldavelMgrT.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcSoldavelMgrT.__Internal));
            *(global::XcImpl.XcSoldavelMgrT.__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcSoldavelMgrT(global::XcImpl.XcSoldavelMgrT.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcSoldavelMgrT(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcSoldavelMgrT> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcSoldavelMgrT>();
    }
}
