/*
 * Exposes in-app messages from a native client as managed IInAppMessage wrappers. NewList copies
 * the client's message list, copies each item into its own wrapper and deletes the list in a
 * finally block, so the wrappers outlive the list. Each wrapper deletes its item in its finalizer,
 * and the properties read strings straight from the native item.
 */
using System;
using System.Collections.Generic;
using XcImpl;

namespace Xc
{

    public partial class InAppMessage : IInAppMessage
    {
        internal XcImpl.XcInAppMessage impl;

        // XcInAppMessage internal.
        private InAppMessage(XcImpl.XcInAppMessage _impl)
        {
            this.impl = _impl;
        }

        protected InAppMessage(IntPtr _impl)
        {
            this.impl = new ImplShim(_impl);
        }

        ~InAppMessage()
        {
            XcImpl.in_app_message.XcInAppMessageDelete(this.impl);
        }

        internal static List<IInAppMessage> NewList(XcImpl.XcClient client) {
            List<IInAppMessage> list = new List<IInAppMessage>();
            XcImpl.XcInAppMessageList iamList = XcImpl.client.XcClientCopyInAppMessageList(client);
            // Unlike the single-object factories in this library, a null list is treated as an
            // error here instead of producing a null result.
            if (iamList == null) { 
                throw new InvalidOperationException("Null in-app message list");
            }
            try
            {
                var iamCount = XcImpl.in_app_message_list.XcInAppMessageListGetCount(iamList);
                // Items are copied by index from 0 to count-1. A count of 0 gives an empty list.
                for (uint i = 0; i < iamCount; i++)
                {
                    var impl = XcImpl.in_app_message_list.XcInAppMessageListCopyItemAtIndex(iamList, i);
                    list.Add(new InAppMessage(impl));
                }
            }
            finally
            {
                // Runs even if a copy or Add throws, so the list is deleted in every case. Items
                // already wrapped stay owned by their wrappers.
                XcImpl.in_app_message_list.XcInAppMessageListDelete(iamList);
            }
            return list;
        }

        public string Id
        {
            get
            {
                return XcImpl.in_app_message.XcInAppMessageGetId(this.impl);
            }
        }

        public string Message
        {
            get
            {
                return XcImpl.in_app_message.XcInAppMessageGetMessage(this.impl);
            }
        }

        public string ButtonText
        {
            get
            {
                return XcImpl.in_app_message.XcInAppMessageGetButtonText(this.impl);
            }
        }

        public string ButtonUrl
        {
            get
            {
                return XcImpl.in_app_message.XcInAppMessageGetButtonUrl(this.impl);
            }
        }
    }
}
