/*
 * Gives managed code a handle type for a native list of in-app messages, plus functions that count
 * the list, copy items out of it and delete it. XcInAppMessageList wraps the list address in the
 * same way as the other handle types, and in_app_message_list calls the libfenvelix.dll exports
 * with that address. XcInAppMessageListCopyItemAtIndex turns each returned item pointer into an
 * XcInAppMessage wrapper, reusing the wrapper already registered for that address if there is one.
 * Indexes go to native code unchanged, with no bound check against the count on the managed side.
 */
namespace XcImpl {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    unsafe public class XcInAppMessageList
    {
        /// <summary>
        /// Only the by-value constructor below adds entries. A wrapper made by the IntPtr overload
        /// of __CreateInstance is not entered here.
        /// </summary>
        internal readonly static System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcInAppMessageList> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcInAppMessageList>();
        protected bool __ownsNativeInstance;

        public global::System.IntPtr __Instance { get; protected set; }

        internal static XcInAppMessageList __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcInAppMessageList((XcInAppMessageList.__Internal*) native, skipVTables);
        }

        internal static global::XcImpl.XcInAppMessageList __CreateInstance(global::XcImpl.XcInAppMessageList.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcInAppMessageList(native, skipVTables);
        }

        /// <summary>
        /// Allocates unmanaged memory the size of __Internal and copies the struct into it. The
        /// wrapper therefore points at memory outside the garbage-collected heap, which does not
        /// move.
        /// </summary>
        private static void* __CopyValue(global::XcImpl.XcInAppMessageList.__Internal native)
        {
            var ret = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(global::XcImpl.XcInAppMessageList.__Internal));
            *((global::XcImpl.XcInAppMessageList.__Internal*) ret) = native;
            return ret.ToPointer();
        }

        private XcInAppMessageList(global::XcImpl.XcInAppMessageList.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            // The flag is true only for wrappers whose memory __CopyValue allocated. Wrappers
            // built from a raw pointer leave it false.
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcInAppMessageList(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public struct __Internal
        {
        }
    }

    unsafe public class in_app_message_list
    {
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_message_list_delete")]
            internal static extern void XcInAppMessageListDelete(global::System.IntPtr message_list);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_message_list_get_count")]
            internal static extern ulong XcInAppMessageListGetCount(global::System.IntPtr message_list);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_message_list_copy_item_at_index")]
            internal static extern global::System.IntPtr XcInAppMessageListCopyItemAtIndex(global::System.IntPtr message_list, ulong index);
        }

        public static void XcInAppMessageListDelete(global::XcImpl.XcInAppMessageList message_list)
        {
            var __arg0 = message_list is null ? global::System.IntPtr.Zero : message_list.__Instance;
            __Internal.XcInAppMessageListDelete(__arg0);
        }

        /// <summary>
        /// Returns the native count unchanged. Nothing is cached, so each call asks the native list
        /// again.
        /// </summary>
        public static ulong XcInAppMessageListGetCount(global::XcImpl.XcInAppMessageList message_list)
        {
            var __arg0 = message_list is null ? global::System.IntPtr.Zero : message_list.__Instance;
            var __ret = __Internal.XcInAppMessageListGetCount(__arg0);
            return __ret;
        }

        public static global::XcImpl.XcInAppMessage XcInAppMessageListCopyItemAtIndex(global::XcImpl.XcInAppMessageList message_list, ulong index)
        {
            var __arg0 = message_list is null ? global::System.IntPtr.Zero : message_list.__Instance;
            // The index is passed as a ulong exactly as given. For example, asking for index 5 of
            // a list whose count is 3 still reaches the native export.
            var __ret = __Internal.XcInAppMessageListCopyItemAtIndex(__arg0, index);
            global::XcImpl.XcInAppMessage __result0;
            // A zero pointer gives null. An address already in XcInAppMessage.NativeToManagedMap
            // gives back that stored wrapper, so two calls that return the same address yield the
            // same object by reference. Any other address gets a new wrapper from
            // XcInAppMessage.__CreateInstance.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (global::XcImpl.XcInAppMessage.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (global::XcImpl.XcInAppMessage) global::XcImpl.XcInAppMessage.NativeToManagedMap[__ret];
            else __result0 = global::XcImpl.XcInAppMessage.__CreateInstance(__ret);
            return __result0;
        }
    }
}
