/*
 * Wraps the client's copy of the latest-app record as ILatestApp. It reads the version string and
 * website URL on each access and deletes the copy when the wrapper is finalized.
 */
using XcImpl;

namespace Xc
{

    public partial class LatestApp : ILatestApp
    {
        internal XcImpl.XcLatestApp impl;

        // XcLatestApp internal.
        private LatestApp(XcImpl.XcLatestApp _impl)
        {
            this.impl = _impl;
        }

        protected LatestApp(System.IntPtr _impl)
        {
            this.impl = new ImplShim(_impl);
        }

        ~LatestApp()
        {
            XcImpl.latest_app.XcLatestAppDelete(this.impl);
        }

        internal static LatestApp New(XcImpl.XcClient client)
        {
            XcImpl.XcLatestApp latestApp = XcImpl.client.XcClientCopyLatestApp(client);
            // A null copy gives a null result instead of a wrapper, so callers must check for it.
            if (latestApp == null)
            {
                return null;
            }
            return new LatestApp(latestApp);
        }

        public string Version
        {
            get
            {
                return XcImpl.latest_app.XcLatestAppGetVersionString(this.impl);
            }
        }

        public string WebsiteUrl
        {
            get
            {
                return XcImpl.latest_app.XcLatestAppGetWebsiteUrl(this.impl);
            }
        }
    }
}
