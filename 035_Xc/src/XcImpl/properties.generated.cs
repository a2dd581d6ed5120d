// Field accessors of the option and callback structs, as CppSharp generates them over the
// __Internal layouts declared with each class.
using System;
using System.Runtime.InteropServices;

namespace XcImpl
{
    public unsafe partial class XcClientOptions
    {
        /// <summary>
        /// The getter and setter work directly on the native struct at __Instance, so every read
        /// and write goes to unmanaged memory rather than to a managed copy. The same holds for
        /// every property in this file.
        /// </summary>
        public string ApiHost
        {
            get
            {
                // Marshal.PtrToStringUTF8 reads bytes up to the first NUL and decodes them as
                // UTF-8. A zero pointer reads back as null.
                return Marshal.PtrToStringUTF8(((__Internal*)__Instance)->api_host);
            }

            // Each assignment allocates a new NUL-terminated UTF-8 copy with
            // Marshal.StringToCoTaskMemUTF8 and stores its address, and null stores a zero
            // pointer. The setter frees nothing, so each copy stays allocated until
            // Marshal.FreeCoTaskMem is called on its address.
            set
            {
                ((__Internal*)__Instance)->api_host = value == null ? global::System.IntPtr.Zero : Marshal.StringToCoTaskMemUTF8(value);
            }
        }

        /// <summary>
        /// The enum is copied into the field as it is, with no range check, so a value cast from an
        /// integer that names no member still reaches native code unchanged.
        /// </summary>
        public global::XcImpl.XcApiDiscoveryBehaviorT ApiDiscoveryBehavior
        {
            get
            {
                return ((__Internal*)__Instance)->api_discovery_behavior;
            }

            set
            {
                ((__Internal*)__Instance)->api_discovery_behavior = value;
            }
        }

        /// <summary>
        /// This field follows the same pointer rules as ApiHost: a read stops at the first NUL, a
        /// zero pointer gives null, and each set makes a new CoTaskMem copy.
        /// </summary>
        public string SettingsPath
        {
            get
            {
                return Marshal.PtrToStringUTF8(((__Internal*)__Instance)->settings_path);
            }

            set
            {
                ((__Internal*)__Instance)->settings_path = value == null ? global::System.IntPtr.Zero : Marshal.StringToCoTaskMemUTF8(value);
            }
        }

        public string IconsPath
        {
            get
            {
                return Marshal.PtrToStringUTF8(((__Internal*)__Instance)->icons_path);
            }

            set
            {
                ((__Internal*)__Instance)->icons_path = value == null ? global::System.IntPtr.Zero : Marshal.StringToCoTaskMemUTF8(value);
            }
        }

        /// <summary>
        /// The value is stored and returned unchanged as a 32-bit unsigned value. The wrapper
        /// neither checks nor combines bits, so native code sees exactly what the caller set.
        /// </summary>
        public uint SupportedProtocols
        {
            get
            {
                return ((__Internal*)__Instance)->supported_protocols;
            }

            set
            {
                ((__Internal*)__Instance)->supported_protocols = value;
            }
        }

        public uint SupportedObfuscationMethodsUdp
        {
            get
            {
                return ((__Internal*)__Instance)->supported_obfuscation_methods_udp;
            }

            set
            {
                ((__Internal*)__Instance)->supported_obfuscation_methods_udp = value;
            }
        }

        public uint SupportedObfuscationMethodsTcp
        {
            get
            {
                return ((__Internal*)__Instance)->supported_obfuscation_methods_tcp;
            }

            set
            {
                ((__Internal*)__Instance)->supported_obfuscation_methods_tcp = value;
            }
        }

        public uint SupportedObfuscationMethodsHeliumUdp
        {
            get
            {
                return ((__Internal*)__Instance)->supported_obfuscation_methods_helium_udp;
            }

            set
            {
                ((__Internal*)__Instance)->supported_obfuscation_methods_helium_udp = value;
            }
        }

        public uint SupportedObfuscationMethodsHeliumTcp
        {
            get
            {
                return ((__Internal*)__Instance)->supported_obfuscation_methods_helium_tcp;
            }

            set
            {
                ((__Internal*)__Instance)->supported_obfuscation_methods_helium_tcp = value;
            }
        }

        /// <summary>
        /// The field holds only a pointer to another native struct, not an embedded copy of it.
        /// </summary>
        public global::XcImpl.XcApiRefreshSchedule TestRefreshSchedule
        {
            get
            {
                var __ptr0 = ((__Internal*)__Instance)->test_refresh_schedule;
                // A zero pointer gives null. Otherwise __CreateInstance wraps the stored address,
                // so the result refers to the same native memory the field points at, and changes
                // made through it are visible to native code.
                return __ptr0 == IntPtr.Zero ? null : global::XcImpl.XcApiRefreshSchedule.__CreateInstance(__ptr0);
            }

            // The setter stores value.__Instance, the address of the wrapper's native struct. Only
            // that address is kept and nothing here keeps the wrapper or its memory alive, so the
            // schedule has to stay allocated for as long as native code may read this field.
            set
            {
                ((__Internal*)__Instance)->test_refresh_schedule = value is null ? global::System.IntPtr.Zero : value.__Instance;
            }
        }

        public string Locale
        {
            get
            {
                return Marshal.PtrToStringUTF8(((__Internal*)__Instance)->locale);
            }

            set
            {
                ((__Internal*)__Instance)->locale = value == null ? global::System.IntPtr.Zero : Marshal.StringToCoTaskMemUTF8(value);
            }
        }

        /// <summary>
        /// The native field is a single byte used as a flag.
        /// </summary>
        public bool Staging
        {
            get
            {
                // Any non-zero byte reads as true, so a native value of 2 gives true just as 1
                // does.
                return ((__Internal*)__Instance)->staging != 0;
            }

            // A write always stores exactly 1 or 0.
            set
            {
                ((__Internal*)__Instance)->staging = (byte) (value ? 1 : 0);
            }
        }

        public string ConnStatusOverride
        {
            get
            {
                return Marshal.PtrToStringUTF8(((__Internal*)__Instance)->conn_status_override);
            }

            set
            {
                ((__Internal*)__Instance)->conn_status_override = value == null ? global::System.IntPtr.Zero : Marshal.StringToCoTaskMemUTF8(value);
            }
        }

        public global::XcImpl.XcAutoUpdateChannelT AutoUpdateChannel
        {
            get
            {
                return ((__Internal*)__Instance)->auto_update_channel;
            }

            set
            {
                ((__Internal*)__Instance)->auto_update_channel = value;
            }
        }

        public string Tenant
        {
            get
            {
                return Marshal.PtrToStringUTF8(((__Internal*)__Instance)->tenant);
            }

            set
            {
                ((__Internal*)__Instance)->tenant = value == null ? global::System.IntPtr.Zero : Marshal.StringToCoTaskMemUTF8(value);
            }
        }
    }

    public unsafe partial class XcGlobalOptions
    {
        /// <summary>
        /// The native struct holds these 32 bytes inline, not as a pointer, so the bytes live
        /// inside the struct itself.
        /// </summary>
        public byte[] Obfskey
        {
            get
            {
                // Each read copies all 32 bytes into a new array. Changing the returned array does
                // not change the native struct, so edits have to be assigned back to be stored.
                byte[] __value = new byte[32];
                fixed (byte* __dst = __value)
                    Buffer.MemoryCopy(&((__Internal*)__Instance)->obfskey, __dst, 32, 32);
                return __value;
            }

            // A null value is ignored and leaves the stored bytes as they were.
            set
            {
                if (value != null)
                {
                    // The setter copies Math.Min(length, 32) bytes from the start, and the
                    // destination size of 32 bounds the copy. A 20-byte array overwrites bytes 0
                    // to 19 while bytes 20 to 31 keep their old values, and a 40-byte array has
                    // only its first 32 bytes copied.
                    fixed (byte* __src = value)
                        Buffer.MemoryCopy(__src, &((__Internal*)__Instance)->obfskey, 32, Math.Min(value.Length, 32));
                }
            }
        }

        public global::XcImpl.XcOsName OsName
        {
            get
            {
                return ((__Internal*)__Instance)->os_name;
            }

            set
            {
                ((__Internal*)__Instance)->os_name = value;
            }
        }

        public string OsVersion
        {
            get
            {
                return Marshal.PtrToStringUTF8(((__Internal*)__Instance)->os_version);
            }

            set
            {
                ((__Internal*)__Instance)->os_version = value == null ? global::System.IntPtr.Zero : Marshal.StringToCoTaskMemUTF8(value);
            }
        }

        public string ClientVersion
        {
            get
            {
                return Marshal.PtrToStringUTF8(((__Internal*)__Instance)->client_version);
            }

            set
            {
                ((__Internal*)__Instance)->client_version = value == null ? global::System.IntPtr.Zero : Marshal.StringToCoTaskMemUTF8(value);
            }
        }

        public global::XcImpl.XcAppVariant AppVariant
        {
            get
            {
                return ((__Internal*)__Instance)->app_variant;
            }

            set
            {
                ((__Internal*)__Instance)->app_variant = value;
            }
        }

        public string InstallationId
        {
            get
            {
                return Marshal.PtrToStringUTF8(((__Internal*)__Instance)->installation_id);
            }

            set
            {
                ((__Internal*)__Instance)->installation_id = value == null ? global::System.IntPtr.Zero : Marshal.StringToCoTaskMemUTF8(value);
            }
        }

        /// <summary>
        /// The copy rules are the same as for Obfskey with a length of 16. A read returns a new
        /// 16-byte array and a null set is ignored. A shorter array updates only as many leading
        /// bytes as it holds, so a 10-byte array changes bytes 0 to 9.
        /// </summary>
        public byte[] DataFileKey
        {
            get
            {
                byte[] __value = new byte[16];
                fixed (byte* __dst = __value)
                    Buffer.MemoryCopy(&((__Internal*)__Instance)->data_file_key, __dst, 16, 16);
                return __value;
            }

            set
            {
                if (value != null)
                {
                    fixed (byte* __src = value)
                        Buffer.MemoryCopy(__src, &((__Internal*)__Instance)->data_file_key, 16, Math.Min(value.Length, 16));
                }
            }
        }

        /// <summary>
        /// The same 16-byte copy rules apply as for DataFileKey. The two fields are separate, so
        /// setting one does not touch the other.
        /// </summary>
        public byte[] DataFileIv
        {
            get
            {
                byte[] __value = new byte[16];
                fixed (byte* __dst = __value)
                    Buffer.MemoryCopy(&((__Internal*)__Instance)->data_file_iv, __dst, 16, 16);
                return __value;
            }

            set
            {
                if (value != null)
                {
                    fixed (byte* __src = value)
                        Buffer.MemoryCopy(__src, &((__Internal*)__Instance)->data_file_iv, 16, Math.Min(value.Length, 16));
                }
            }
        }
    }

    public unsafe partial class XcClientCallbacks
    {
        /// <summary>
        /// An opaque pointer that this class stores and returns unchanged; the class never
        /// dereferences it.
        /// </summary>
        public global::System.IntPtr Context
        {
            get
            {
                return ((__Internal*)__Instance)->context;
            }

            set
            {
                ((__Internal*)__Instance)->context = value;
            }
        }

        /// <summary>
        /// Each callback property holds a raw native function pointer rather than a managed
        /// delegate reference.
        /// </summary>
        public global::XcImpl.Delegates.Action_IntPtr_XcImpl_xc_activation_state_XcImpl_xc_client_reason ActivationStateChanged
        {
            get
            {
                var __ptr0 = ((__Internal*)__Instance)->activation_state_changed;
                // A zero pointer gives null. Otherwise Marshal.GetDelegateForFunctionPointer
                // builds a delegate of the property's type that calls the stored address.
                return __ptr0 == IntPtr.Zero ? null : (global::XcImpl.Delegates.Action_IntPtr_XcImpl_xc_activation_state_XcImpl_xc_client_reason) Marshal.GetDelegateForFunctionPointer(__ptr0, typeof(global::XcImpl.Delegates.Action_IntPtr_XcImpl_xc_activation_state_XcImpl_xc_client_reason));
            }

            // A pointer from Marshal.GetFunctionPointerForDelegate stays valid only while its
            // delegate is reachable. The struct keeps just the pointer, so the caller has to hold
            // a reference to the delegate for as long as native code may call it. Null stores a
            // zero pointer.
            set
            {
                ((__Internal*)__Instance)->activation_state_changed = value == null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(value);
            }
        }

        /// <summary>
        /// The same pointer and lifetime rules as ActivationStateChanged apply here and to every
        /// callback property below.
        /// </summary>
        public global::XcImpl.Delegates.Action_IntPtr_XcImpl_xc_update_t Update
        {
            get
            {
                var __ptr0 = ((__Internal*)__Instance)->update;
                return __ptr0 == IntPtr.Zero ? null : (global::XcImpl.Delegates.Action_IntPtr_XcImpl_xc_update_t) Marshal.GetDelegateForFunctionPointer(__ptr0, typeof(global::XcImpl.Delegates.Action_IntPtr_XcImpl_xc_update_t));
            }

            set
            {
                ((__Internal*)__Instance)->update = value == null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(value);
            }
        }

        public global::XcImpl.Delegates.Action_IntPtr_XcImpl_xc_log_level_string Log
        {
            get
            {
                var __ptr0 = ((__Internal*)__Instance)->log;
                return __ptr0 == IntPtr.Zero ? null : (global::XcImpl.Delegates.Action_IntPtr_XcImpl_xc_log_level_string) Marshal.GetDelegateForFunctionPointer(__ptr0, typeof(global::XcImpl.Delegates.Action_IntPtr_XcImpl_xc_log_level_string));
            }

            set
            {
                ((__Internal*)__Instance)->log = value == null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(value);
            }
        }

        public global::XcImpl.Delegates.Action_IntPtr_string_XcImpl_xc_client_reason_string AnalyticsEvent
        {
            get
            {
                var __ptr0 = ((__Internal*)__Instance)->analytics_event;
                return __ptr0 == IntPtr.Zero ? null : (global::XcImpl.Delegates.Action_IntPtr_string_XcImpl_xc_client_reason_string) Marshal.GetDelegateForFunctionPointer(__ptr0, typeof(global::XcImpl.Delegates.Action_IntPtr_string_XcImpl_xc_client_reason_string));
            }

            set
            {
                ((__Internal*)__Instance)->analytics_event = value == null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(value);
            }
        }

        /// <summary>
        /// Unlike the Action callbacks, this delegate returns a bool to native code.
        /// </summary>
        public global::XcImpl.Delegates.Func_bool_IntPtr_int_XcImpl_xc_socket_type PostSocketCreate
        {
            get
            {
                var __ptr0 = ((__Internal*)__Instance)->post_socket_create;
                return __ptr0 == IntPtr.Zero ? null : (global::XcImpl.Delegates.Func_bool_IntPtr_int_XcImpl_xc_socket_type) Marshal.GetDelegateForFunctionPointer(__ptr0, typeof(global::XcImpl.Delegates.Func_bool_IntPtr_int_XcImpl_xc_socket_type));
            }

            set
            {
                ((__Internal*)__Instance)->post_socket_create = value == null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(value);
            }
        }

        /// <summary>
        /// This is also a bool-returning Func, but its parameter list differs from
        /// PostSocketCreate's, so one delegate cannot be assigned to the other slot.
        /// </summary>
        public global::XcImpl.Delegates.Func_bool_IntPtr_int PreSocketClose
        {
            get
            {
                var __ptr0 = ((__Internal*)__Instance)->pre_socket_close;
                return __ptr0 == IntPtr.Zero ? null : (global::XcImpl.Delegates.Func_bool_IntPtr_int) Marshal.GetDelegateForFunctionPointer(__ptr0, typeof(global::XcImpl.Delegates.Func_bool_IntPtr_int));
            }

            set
            {
                ((__Internal*)__Instance)->pre_socket_close = value == null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(value);
            }
        }

        public global::XcImpl.Delegates.Action_IntPtr_string SoldavelEvent
        {
            get
            {
                var __ptr0 = ((__Internal*)__Instance)->soldavel_event;
                return __ptr0 == IntPtr.Zero ? null : (global::XcImpl.Delegates.Action_IntPtr_string) Marshal.GetDelegateForFunctionPointer(__ptr0, typeof(global::XcImpl.Delegates.Action_IntPtr_string));
            }

            set
            {
                ((__Internal*)__Instance)->soldavel_event = value == null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(value);
            }
        }
    }

    public unsafe partial class XcClientIteratePlacesCb
    {
        /// <summary>
        /// Both fields of this struct use the same delegate type, Action_IntPtr_IntPtr, so a
        /// delegate written for one field is accepted by the other with no compile-time check. Only
        /// the property name decides which native slot is set.
        /// </summary>
        public global::XcImpl.Delegates.Action_IntPtr_IntPtr XcClientIterateCountryCb
        {
            get
            {
                var __ptr0 = ((__Internal*)__Instance)->xc_client_iterate_country_cb;
                return __ptr0 == IntPtr.Zero ? null : (global::XcImpl.Delegates.Action_IntPtr_IntPtr) Marshal.GetDelegateForFunctionPointer(__ptr0, typeof(global::XcImpl.Delegates.Action_IntPtr_IntPtr));
            }

            set
            {
                ((__Internal*)__Instance)->xc_client_iterate_country_cb = value == null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(value);
            }
        }

        /// <summary>
        /// The same lifetime rule applies here: the assigned delegate has to stay reachable while
        /// native code may call this slot.
        /// </summary>
        public global::XcImpl.Delegates.Action_IntPtr_IntPtr XcClientIterateLocationCb
        {
            get
            {
                var __ptr0 = ((__Internal*)__Instance)->xc_client_iterate_location_cb;
                return __ptr0 == IntPtr.Zero ? null : (global::XcImpl.Delegates.Action_IntPtr_IntPtr) Marshal.GetDelegateForFunctionPointer(__ptr0, typeof(global::XcImpl.Delegates.Action_IntPtr_IntPtr));
            }

            set
            {
                ((__Internal*)__Instance)->xc_client_iterate_location_cb = value == null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(value);
            }
        }
    }
}
