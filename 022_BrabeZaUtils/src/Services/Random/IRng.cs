using System;

namespace BrabeZa.Utils.Services.Random
{
    /// <summary>
    ///     Random number generator.
    /// </summary>
    public interface IRng : IDisposable
    {
        /// <summary>
        ///     Returns length random bytes.
        /// </summary>
        byte[] GetBytes(int length);
    }
}
