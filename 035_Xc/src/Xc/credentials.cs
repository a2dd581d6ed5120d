/*
 * Captures the access token of a native credentials object as a managed string and keeps no native
 * handle. A copy taken from the client is deleted right after the token is read, so the finalizer
 * has nothing to free.
 */
using System;
using XcImpl;

namespace Xc
{

    public partial class Credentials : ICredentials
    {
        internal string token;

        // XcCredentials internal
        private Credentials(XcImpl.XcCredentials _impl)
        {
            // Only the token string is kept, so the wrapper does not depend on _impl staying
            // alive.
            this.token = XcImpl.credentials.XcCredentialsGetAccessToken(_impl);
        }

        /// <summary>
        /// Reads the token through ImplShim straight away. The pointer is not stored, so whoever
        /// passed it still owns it.
        /// </summary>
        protected Credentials(IntPtr impl) : this(new ImplShim(impl)) {}

        internal static ICredentials NewFromConstImpl(IntPtr impl)
        {
            return new Credentials(impl);
        }

        internal static ICredentials CopyCredentials(XcImpl.XcClient client)
        {
            XcImpl.XcCredentials credentials = XcImpl.client.XcClientCopyCredentials(client);
            // A null copy yields null.
            if (credentials == null) {
                return null;
            }
            Credentials result = new Credentials(credentials);
            // Deleted as soon as the token has been extracted, because the wrapper keeps no
            // reference to the native object.
            XcImpl.credentials.XcCredentialsDelete(credentials);
            return result;
        }

        ~Credentials()
        {
            // No copyable Rust object to delete.
        }

        public string AccessToken
        {
            get
            {
                return this.token;
            }
        }
    }
}
