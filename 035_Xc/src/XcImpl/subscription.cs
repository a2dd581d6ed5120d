namespace XcImpl {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <remarks>
    /// <para>Header: xc_subscription.h</para>
    /// <para>Line: 17</para>
    /// <para>Col: 28</para>
    /// </remarks>
    public unsafe partial class XcSubscription
    {
        /// <summary>
        /// Shared map from native address to wrapper; ConcurrentDictionary lets lookups and inserts
        /// run from several threads at once.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcSubscription> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcSubscription>();

        public IntPtr __Instance { get; protected set; }

        /// <summary>
        /// True only for wrappers built from a copied struct, whose buffer came from AllocHGlobal
        /// on the managed side.
        /// </summary>
        protected bool __ownsNativeInstance;

        internal static XcSubscription __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            // Wraps an existing native pointer without copying it, so the wrapper never owns that
            // memory.
            return new XcSubscription((XcSubscription.__Internal*) native, skipVTables);
        }

        internal static XcSubscription __CreateInstance(XcSubscription.__Internal native, bool skipVTables = false)
        {
            return new XcSubscription(native, skipVTables);
        }

        /// <summary>
        /// Copies the struct into unmanaged memory from AllocHGlobal; that buffer is released only
        /// by Marshal.FreeHGlobal, not by the native delete call.
        /// </summary>
        private static void* __CopyValue(XcSubscription.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcSubscription.__Internal));
            *((XcSubscription.__Internal*) ret) = native;
            return ret.ToPointer();
        }

        private XcSubscription(XcSubscription.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            // The wrapper is registered under its own copied buffer's address, so lookups by the
            // original native address will not find it.
            NativeToManagedMap[__Instance] = this;
        }

        protected XcSubscription(void* native, bool skipVTables = false)
        {
            // A null pointer leaves __Instance at IntPtr.Zero, and every call then passes Zero to
            // native code.
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }
    }

    /// <summary>
    /// Static bindings for xc_subscription.h; each method turns the wrapper into its raw handle,
    /// calls the native export, and converts the result.
    /// </summary>
    public unsafe class subscription
    {

        /// <summary>Returns the subscription_id field from the subscription.</summary>
        /// <remarks>Line 25, 19-col 80, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the subscription_id from.</paramref>
        /// <returns>The subscription_id field from the subscription.</returns>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe ulong XcSubscriptionGetSubscriptionId(XcImpl.XcSubscription subscription)
        {
            // Null maps to IntPtr.Zero, but every native function here is declared nonnull on the
            // subscription, so callers must pass a live wrapper.
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionGetSubscriptionId(__subscription);
            return __ret;
        }

        /// <summary>Returns the is_business field from the subscription.</summary>
        /// <remarks>Line 32, 19-col 76, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the is_business flag from.</paramref>
        /// <returns>The is_business field from the subscription.</returns>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe bool XcSubscriptionGetIsBusiness(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionGetIsBusiness(__subscription);
            return __ret;
        }

        /// <summary>Returns the billing_cycle field from the subscription.</summary>
        /// <remarks>Line 39, 19-col 73, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to retrieve the billing cycle for.</paramref>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe int XcSubscriptionGetBillingCycle(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionGetBillingCycle(__subscription);
            return __ret;
        }

        /// <summary>Returns the timestamp of the subscription expiration.</summary>
        /// <remarks>Line 46, 19-col 75, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to retrieve the expiration time for.</paramref>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe ulong XcSubscriptionGetExpirationTime(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            // The value is passed through as an unsigned 64-bit number with no conversion to a
            // DateTime; callers choose the epoch and unit.
            var __ret = __Internal.XcSubscriptionGetExpirationTime(__subscription);
            return __ret;
        }

        /// <summary>Returns the referral dashboard URL.</summary>
        /// <remarks>Line 53, 19-col 79, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the referral dashboard URL from.</paramref>
        /// <returns>The referral dashboard URL.</returns>
        /// __attribute__((warn_unused_result)) __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe string XcSubscriptionGetReferralDashboardUrl(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            // The returned pointer is read but never freed here, so PtrToStringUTF8 copies the
            // bytes into a managed string and the native buffer stays as the native side leaves
            // it.
            var __ret = __Internal.XcSubscriptionGetReferralDashboardUrl(__subscription);
            string __result0;
            // A zero pointer becomes null rather than an empty string, so callers must check for
            // null.
            if (__ret == IntPtr.Zero) __result0 = null;
            else __result0 = Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        /// <summary>Returns the referral URL</summary>
        /// <remarks>Line 60, 19-col 66, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the referral URL from.</paramref>
        /// <returns>The referral URL.</returns>
        /// __attribute__((warn_unused_result)) __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe string XcSubscriptionGetReferralUrl(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionGetReferralUrl(__subscription);
            string __result0;
            if (__ret == IntPtr.Zero) __result0 = null;
            else __result0 = Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        /// <summary>Returns the website URL.</summary>
        /// <remarks>Line 67, 19-col 65, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the website URL from.</paramref>
        /// <returns>The website URL.</returns>
        /// __attribute__((warn_unused_result)) __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe string XcSubscriptionGetWebsiteUrl(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionGetWebsiteUrl(__subscription);
            string __result0;
            if (__ret == IntPtr.Zero) __result0 = null;
            else __result0 = Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        /// <summary>Returns the is_satisfied field from the subscription.</summary>
        /// <remarks>Line 74, 19-col 74, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the is_satisfied flag from.</paramref>
        /// <returns>The is_satisfied field from the subscription.</returns>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe bool XcSubscriptionGetIsSatisfied(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionGetIsSatisfied(__subscription);
            return __ret;
        }

        /// <summary>Returns the is_renewable field from the subscription.</summary>
        /// <remarks>Line 81, 19-col 72, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the is_renewable flag from.</paramref>
        /// <returns>The is_renewable field from the subscription.</returns>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe bool XcSubscriptionGetIsRenewable(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionGetIsRenewable(__subscription);
            return __ret;
        }

        /// <summary>Returns the is_auto_bill field from the subscription.</summary>
        /// <remarks>Line 88, 19-col 74, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the is_auto_bill flag from.</paramref>
        /// <returns>The is_auto_bill field from the subscription.</returns>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe bool XcSubscriptionGetIsAutoBill(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionGetIsAutoBill(__subscription);
            return __ret;
        }

        /// <summary>Returns the free_trial_status field from the subscription.</summary>
        /// <remarks>Line 95, 22-col 84, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the free_trial_status from.</paramref>
        /// <returns>The free_trial_status field from the subscription.</returns>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe XcImpl.XcFreeTrialStatus XcSubscriptionGetFreeTrialStatus(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionGetFreeTrialStatus(__subscription);
            return __ret;
        }

        /// <summary>Returns the current_payment_method field from the subscription.</summary>
        /// <remarks>Line 102, 22-col 83, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the current_payment_method for.</paramref>
        /// <returns>The current_payment_method field from the subscription.</returns>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe XcImpl.XcPaymentMethod XcSubscriptionCurrentPaymentMethod(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionCurrentPaymentMethod(__subscription);
            return __ret;
        }

        /// <summary>Returns the last_in_app_purchase_transaction_id field from the subscription.</summary>
        /// <remarks>Line 111, 19-col 83, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the last_in_app_purchase_transaction_id from.</paramref>
        /// <returns>The last_in_app_purchase_transaction_id field from the subscription.</returns>
        /// __attribute__((warn_unused_result)) __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe string XcSubscriptionLastInAppPurchaseTransactionId(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionLastInAppPurchaseTransactionId(__subscription);
            string __result0;
            if (__ret == IntPtr.Zero) __result0 = null;
            else __result0 = Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        /// <summary>Returns the original_in_app_purchase_transaction_id field from the subscription.</summary>
        /// <remarks>Line 120, 19-col 86, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the original_in_app_purchase_transaction_id from.</paramref>
        /// <returns>The original_in_app_purchase_transaction_id field from the subscription.</returns>
        /// __attribute__((warn_unused_result)) __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe string XcSubscriptionOriginalInAppPurchaseTransactionId(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionOriginalInAppPurchaseTransactionId(__subscription);
            string __result0;
            if (__ret == IntPtr.Zero) __result0 = null;
            else __result0 = Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        /// <summary>Returns the is_using_in_app_purchase field from the subscription.</summary>
        /// <remarks>Line 127, 19-col 76, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the is_using_in_app_purchase flag from.</paramref>
        /// <returns>The is_using_in_app_purchase field from the subscription.</returns>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe bool XcSubscriptionIsUsingInAppPurchase(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionIsUsingInAppPurchase(__subscription);
            return __ret;
        }

        /// <summary>Returns the is_last_auto_bill_failure field from the subscription.</summary>
        /// <remarks>Line 136, 19-col 80, Header: xc_subscription.h</remarks>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe bool XcSubscriptionIsLastAutoBillFailure(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionIsLastAutoBillFailure(__subscription);
            return __ret;
        }

        /// <summary>Returns the is_email_address_set field from the subscription.</summary>
        /// <remarks>Line 143, 19-col 74, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the is_email_address_set flag from.</paramref>
        /// <returns>The is_email_address_set field from the subscription.</returns>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe bool XcSubscriptionIsEmailAddressSet(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionIsEmailAddressSet(__subscription);
            return __ret;
        }

        /// <remarks>Line 149, 19-col 69, Header: xc_subscription.h</remarks>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe bool XcSubscriptionIsPasswordSet(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionIsPasswordSet(__subscription);
            return __ret;
        }

        /// <summary>Returns the playstore_obfuscated_id field from the subscription.</summary>
        /// <remarks>Line 161, 19-col 82, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the playstore_obfuscated_id from.</paramref>
        /// <returns>The playstore_obfuscated_id field from the subscription.</returns>
        /// __attribute__((warn_unused_result)) __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe string XcSubscriptionGetPlayStoreObfuscatedId(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            var __ret = __Internal.XcSubscriptionGetPlayStoreObfuscatedId(__subscription);
            string __result0;
            if (__ret == IntPtr.Zero) __result0 = null;
            else __result0 = Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        /// <summary>Returns the size of the play_store_sku list.</summary>
        /// <remarks>Line 170, 19-col 80, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the play_store_sku list size from.</paramref>
        /// <returns>The size of the play_store_sku list.</returns>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe ulong XcSubscriptionGetPlayStoreSkuListSize(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            // Use this count as the exclusive upper bound for
            // XcSubscriptionGetPlayStoreSkuAtIndex; with a count of 3 the valid indexes are 0, 1
            // and 2.
            var __ret = __Internal.XcSubscriptionGetPlayStoreSkuListSize(__subscription);
            return __ret;
        }

        /// <summary>Returns the play_store_sku item at the specified index from the subscription.</summary>
        /// <remarks>Line 180, 19-col 77, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The subscription to get the play_store_sku from.</paramref>
        ///   <paramref name="index">The index of the play_store_sku to get. The valid range is [0, subscription->play_store_sku_list_size)</paramref>
        /// <returns>The play_store_sku item a the specified index.</returns>
        /// __attribute__((warn_unused_result)) __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe string XcSubscriptionGetPlayStoreSkuAtIndex(XcImpl.XcSubscription subscription, ulong index)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            // The index is passed on unchecked; any range check is left to native code.
            var __ret = __Internal.XcSubscriptionGetPlayStoreSkuAtIndex(__subscription, index);
            string __result0;
            if (__ret == IntPtr.Zero) __result0 = null;
            else __result0 = Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        /// <summary>Fetch experiments for this subscription.</summary>
        /// <remarks>Line 190, 18-col 73, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">The Subscription to get the experiments for.</paramref>
        ///   <paramref name="context">A value that will be passed to the result callback.</paramref>
        ///   <paramref name="cb">A result callback that will be invoked with the experiments.</paramref>
        /// __attribute__((nonnull(1, 3))) XC_EXPORT
        public static unsafe void XcSubscriptionGetExperiments(XcImpl.XcSubscription subscription, global::System.IntPtr context, XcSubscriptionGetExperimentsCb cb)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            // GetFunctionPointerForDelegate does not root the delegate. The caller must keep cb
            // reachable until the native side has invoked it, or the collector may reclaim it
            // while native code still holds the pointer.
            var __cb = cb == null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate<XcSubscriptionGetExperimentsCb>(cb);
            // The context value is passed through unchanged to the callback and is never
            // dereferenced on the managed side.
            __Internal.XcSubscriptionGetExperiments(__subscription, context, __cb);
        }

        /// <summary>Get the value associated with the provided experiment key.</summary>
        /// <remarks>Line 206, 19-col 73, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">An instance of XcSubscription.</paramref>
        ///   <paramref name="experiment_key">An experiment key to get the value for.</paramref>
        /// <returns>The value or NULL if there is no experiment for the requested key.</returns>
        /// __attribute__((warn_unused_result)) __attribute__((nonnull(1, 2))) XC_EXPORT
        public static unsafe string XcSubscriptionGetExperimentValue(XcImpl.XcSubscription subscription, string experiment_key)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            // experiment_key is marshalled as a temporary null-terminated UTF-8 copy that is valid
            // only during this call; a null key conflicts with the nonnull declaration on argument
            // 2.
            var __ret = __Internal.XcSubscriptionGetExperimentValue(__subscription, experiment_key);
            string __result0;
            // Null means no experiment exists for the key, and callers should keep that separate
            // from an empty value.
            if (__ret == IntPtr.Zero) __result0 = null;
            else __result0 = Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        /// <summary>Delete the XcSubscription and deallocate associated memory.</summary>
        /// <remarks>Line 213, 19-col 65, Header: xc_subscription.h</remarks>
        ///   <paramref name="subscription">Subscription to delete.</paramref>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe void XcSubscriptionDelete(XcImpl.XcSubscription subscription)
        {
            var __subscription = subscription == null ? global::System.IntPtr.Zero : subscription.__Instance;
            // This frees the native subscription but leaves the wrapper and any NativeToManagedMap
            // entry in place, so the wrapper must not be used afterwards.
            __Internal.XcSubscriptionDelete(__subscription);
        }

        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_subscription_id")]
            internal static extern ulong XcSubscriptionGetSubscriptionId(global::System.IntPtr subscription);

            /// <summary>
            /// The native bool is one byte; I1 marshalling reads exactly that byte instead of the
            /// default four-byte Win32 BOOL.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_is_business")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcSubscriptionGetIsBusiness(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_billing_cycle")]
            internal static extern int XcSubscriptionGetBillingCycle(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_expiration_time")]
            internal static extern ulong XcSubscriptionGetExpirationTime(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_referral_dashboard_url")]
            internal static extern global::System.IntPtr XcSubscriptionGetReferralDashboardUrl(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_referral_url")]
            internal static extern global::System.IntPtr XcSubscriptionGetReferralUrl(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_website_url")]
            internal static extern global::System.IntPtr XcSubscriptionGetWebsiteUrl(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_is_satisfied")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcSubscriptionGetIsSatisfied(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_is_renewable")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcSubscriptionGetIsRenewable(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_is_auto_bill")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcSubscriptionGetIsAutoBill(global::System.IntPtr subscription);

            /// <summary>
            /// Enum returns are read by their underlying integer value, so XcFreeTrialStatus must
            /// match the native enum's size and values.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_free_trial_status")]
            internal static extern XcImpl.XcFreeTrialStatus XcSubscriptionGetFreeTrialStatus(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_current_payment_method")]
            internal static extern XcImpl.XcPaymentMethod XcSubscriptionCurrentPaymentMethod(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_last_in_app_purchase_transaction_id")]
            internal static extern global::System.IntPtr XcSubscriptionLastInAppPurchaseTransactionId(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_original_in_app_purchase_transaction_id")]
            internal static extern global::System.IntPtr XcSubscriptionOriginalInAppPurchaseTransactionId(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_is_using_in_app_purchase")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcSubscriptionIsUsingInAppPurchase(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_is_last_auto_bill_failure")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcSubscriptionIsLastAutoBillFailure(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_is_email_address_set")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcSubscriptionIsEmailAddressSet(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_is_password_set")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcSubscriptionIsPasswordSet(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_play_store_obfuscated_id")]
            internal static extern global::System.IntPtr XcSubscriptionGetPlayStoreObfuscatedId(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_play_store_sku_list_size")]
            internal static extern ulong XcSubscriptionGetPlayStoreSkuListSize(global::System.IntPtr subscription);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_play_store_sku_at_index")]
            internal static extern global::System.IntPtr XcSubscriptionGetPlayStoreSkuAtIndex(global::System.IntPtr subscription, ulong index);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_experiments")]
            internal static extern void XcSubscriptionGetExperiments(global::System.IntPtr subscription, global::System.IntPtr context, global::System.IntPtr cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_get_experiment_value")]
            internal static extern global::System.IntPtr XcSubscriptionGetExperimentValue(global::System.IntPtr subscription, [MarshalAs(UnmanagedType.LPUTF8Str)] string experiment_key);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_subscription_delete")]
            internal static extern void XcSubscriptionDelete(global::System.IntPtr subscription);
        }
    }
}
