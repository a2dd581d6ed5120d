namespace BrabeZa
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Crypto services
    /// </summary>
    public class CryptoUtils
    {
        #region Test unit codes

        private const string TestUic = "TEST-ACTIVATION-CODE";
        private const string FraudsterUic = "FRAUDSTER-TEST-ACTIVATION-CODE";

        #endregion

        /// <summary>
        /// Algo. to encrypt/decrypt data
        /// </summary>
        private static readonly SymmetricAlgorithm CryptoService;
        /// <summary>
        /// Test mode of units activation code
        /// </summary>
        private static EUnitsTestMode _unitsTestMode = EUnitsTestMode.None;
        /// <summary>
        /// Static constructor
        /// </summary>
        static CryptoUtils()
        {
            // One shared RC2 instance serves both encryption and decryption. Save and read must
            // use the same Key and IV, or stored codes stop decrypting.
            CryptoService = new RC2CryptoServiceProvider();
            // Set vectors
            CryptoService.Key = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };
            // RC2 uses a 64-bit block, so the IV must be exactly 8 bytes.
            CryptoService.IV = new byte[] { 250, 31, 163, 33, 21, 162, 3, 241 };
        }

        /// <summary>
        /// Calling with no argument resets to None, which means reading the stored setting again.
        /// </summary>
        public static void SetTestMode(EUnitsTestMode unitsTestMode = EUnitsTestMode.None)
        {
            _unitsTestMode = unitsTestMode;
        }

        /// <summary>
        /// Get stream to read encrypted data
        /// </summary>
        /// <param name="sourceStream">Underline encrypted data aggregator</param>
        /// <returns>Stream to read encrypted data</returns>
        public static CryptoStream GetCryptoInputStream(Stream sourceStream)
        {
            ICryptoTransform unicode = CryptoService.CreateDecryptor();
            return new CryptoStream(sourceStream, unicode, CryptoStreamMode.Read);
        }
        /// <summary>
        /// Read activation Code from config
        /// </summary>
        /// <returns>Unit account activation code or null if error</returns>
        public static string GetActivationCode()
        {
            string readedEuc = null;
            // Test modes skip the settings and return fixed codes. Any unlisted mode leaves the
            // result null.
            switch (_unitsTestMode)
            {
                case EUnitsTestMode.None:
                    // Read coded unit account activation code from config
                    string encodedUac = Properties.Settings.Default.euc.Trim();
                    // An empty setting after Trim means nothing has been saved yet. In that case
                    // null is returned and nothing is logged.
                    if (encodedUac != string.Empty)
                    {
                        // Convert to array of bytes from string
                        byte[] openStreamBytes = Convert.FromBase64String(encodedUac);
                        try
                        {
                            #region Crypted UaC
                            // Create source stream
                            MemoryStream sourceStream = new MemoryStream(openStreamBytes, 0, openStreamBytes.Length);
                            // Create encoded input stream
                            CryptoStream encodedInputStream = GetCryptoInputStream(sourceStream);
                            // Get readable stream
                            StreamReader readableInputStream = new StreamReader(encodedInputStream);
                            // A wrong key or corrupted data usually fails here on padding; the
                            // exception is logged and null is returned. StreamReader decodes as
                            // UTF-8, which reads the ASCII text written by SaveActivationCode
                            // unchanged.
                            readedEuc = readableInputStream.ReadToEnd();
                            #endregion
                        }
                        catch (Exception error)
                        {
                            // Bad! Error
                            AppUtils.LogManager.TraceMessage(string.Format("Error while get activation code: {0}", error.Message));
                        }
                    }
                    break;
                case EUnitsTestMode.GenericTest:
                    readedEuc = TestUic;
                    break;
                case EUnitsTestMode.FraudsterTest:
                    readedEuc = FraudsterUic;
                    break;
            }

            return readedEuc;
        }

        /// <summary>
        /// Get stream to write encrypted data
        /// </summary>
        /// <param name="targetStream">Underline encrypted data container</param>
        /// <returns>Stream to write encrypted data</returns>
        public static CryptoStream GetCryptoOutputStream(Stream targetStream)
        {
            ICryptoTransform unicode = CryptoService.CreateEncryptor();
            return new CryptoStream(targetStream, unicode, CryptoStreamMode.Write);
        }

        /// <summary>
        /// Save activation code to config
        /// </summary>
        /// <param name="code">Activation code</param>
        public static void SaveActivationCode(string code)
        {
            #region Stream processing
            // ASCII turns each non-ASCII character into '?', so only ASCII codes round-trip. A
            // null code throws here.
            byte[] openStreamBytes = Encoding.ASCII.GetBytes(code);
            // Create target stream
            MemoryStream targetStream = new MemoryStream();
            using (CryptoStream encodedOutputStream = GetCryptoOutputStream(targetStream))
            {
                encodedOutputStream.Write(openStreamBytes, 0, openStreamBytes.Length);
                // Without the final padded block, the stored value cannot be decrypted.
                encodedOutputStream.FlushFinalBlock();
            }
            // Disposing the CryptoStream closes targetStream, but MemoryStream.ToArray still works
            // after close.
            byte[] encryptedBytes = targetStream.ToArray();
            #endregion

            // Store as string
            string encryptedFormatted = Convert.ToBase64String(encryptedBytes, 0, encryptedBytes.GetLength(0));
            //Save UaC to settings
            Properties.Settings.Default.euc = encryptedFormatted;
            // This persists the same euc setting that GetActivationCode reads.
            Properties.Settings.Default.Save();
        }
    }
}
