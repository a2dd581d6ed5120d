/*
 * Performs one-time native global setup and exposes the library version and user agent. Init
 * checks the lengths of the key, the data file key and the IV, then fills an XcGlobalOptions with
 * them. It adds the OS name, fixed to Windows, and the caller's version, installation and variant
 * values, then calls XcGlobalInit and turns a nonzero status into an exception.
 */
using System;
using ArgumentException = System.ArgumentException;
using XcGlobalOptions = XcImpl.XcGlobalOptions;
using XcOsName = XcImpl.XcOsName;
using XcAppVariant = XcImpl.XcAppVariant;
using XcImpl;

namespace Xc
{

    public class Global
    {
        public static void Init(
            byte[] slrkey,
            string os_version,
            string client_version,
            AppVariant app_variant,
            string installation_id,
            byte[] data_file_key,
            byte[] data_file_iv)
        {
            // Lengths are checked before any native call. slrkey must be 32 bytes, and
            // data_file_key and data_file_iv 16 each, so a 24-byte key throws here. A null array
            // throws NullReferenceException on .Length.
            if (slrkey.Length != 32)
            {
                throw new ArgumentException("key should be 32 bytes");
            }
            if (data_file_key.Length != 16)
            {
                throw new ArgumentException("data file key should be 16 bytes");
            }
            if (data_file_iv.Length != 16)
            {
                throw new ArgumentException("data iv key should be 16 bytes");
            }
            XcGlobalOptions opts = new XcGlobalOptions();
            opts.Obfskey = slrkey;
            // The OS name is always Windows, whatever the caller passes.
            opts.OsName = XcOsName.XcOsNameWindows;
            opts.OsVersion = os_version;
            opts.ClientVersion = client_version;
            opts.InstallationId = installation_id;
            // The managed AppVariant is cast straight to the native enum without a range check.
            opts.AppVariant = (XcAppVariant)app_variant;
            opts.DataFileKey = data_file_key;
            opts.DataFileIv = data_file_iv;

            int status = XcImpl.global.XcGlobalInit(opts);
            // Any nonzero status becomes an ArgumentException with the code in its message, so
            // status 3 gives code=3.
            if (status != 0)
            {
                throw new ArgumentException(String.Format(
                    "XC Global Init failed: code={0}", status));
            }
        }

        // Package version string.
        public static string Version
        {
            get
            {
                return XcImpl.fenvelix.FenvelixVersion();
            }
        }

        // Generated user agent string.
        //
        // Does not include trailing null byte. Ensure this is what you expect
        // (i.e. don't use C strlen to determine length).
        public static string UserAgent
        {
            get
            {
                return XcImpl.global.XcGlobalUserAgent();
            }
        }
    }
}
