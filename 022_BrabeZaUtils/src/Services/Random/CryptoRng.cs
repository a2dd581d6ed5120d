/*
 * Implements IRng by filling a new buffer of the requested length from one
 * RNGCryptoServiceProvider. The provider is held for the object's lifetime and released by
 * Dispose.
 */
using System.Security.Cryptography;

namespace BrabeZa.Utils.Services.Random
{
    /// <summary>
    ///     Cryptographically strong random number generator.
    /// </summary>
    public class CryptoRng : IRng
    {
        private readonly RNGCryptoServiceProvider _random;

        /// <summary>
        ///     Construct object;
        /// </summary>
        public CryptoRng()
        {
            _random = new RNGCryptoServiceProvider();
        }

        /// <inheritdoc />
        public byte[] GetBytes(int length)
        {
            // Length 0 gives an empty array; a negative length throws OverflowException when the
            // array is created.
            var buffer = new byte[length];
            _random.GetBytes(buffer);
            return buffer;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _random.Dispose();
        }
    }
}
