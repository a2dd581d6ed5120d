/*
 * Checks how Randomizer picks symbols, using a predictable number source. Also checks the length
 * and freshness of CryptoRng's output.
 */
using System;
using System.Linq;
using BrabeZa.Utils.Services.Random;
using Xunit;

namespace BrabeZa.Utils.Tests
{
    public class RandomTests
    {
        private class SequenceRng : IRng
        {
            private uint _next;

            /// <summary>
            /// Each call encodes the next counter value (0, 1, 2, ...) and keeps the first length
            /// bytes.
            /// </summary>
            public byte[] GetBytes(int length) => BitConverter.GetBytes(_next++).Take(length).ToArray();

            public void Dispose()
            {
            }
        }

        [Fact]
        public void Randomizer_PicksEachSymbolByTheRandomNumberModuloTheAlphabet()
        {
            var result = new Randomizer(new SequenceRng()).GetString(new[] { 'a', 'b', 'c' }, 5);

            // Counter values 0 to 4 modulo 3 give 0, 1, 2, 0, 1, which pick a, b, c, a, b.
            Assert.Equal("abcab", result);
        }

        [Fact]
        public void CryptoRng_GivesTheRequestedNumberOfFreshBytes()
        {
            using (var rng = new CryptoRng())
            {
                var first = rng.GetBytes(32);
                var second = rng.GetBytes(32);

                Assert.Equal(32, first.Length);
                // Two 32-byte draws are expected to differ.
                Assert.NotEqual(first, second);
                Assert.Equal(16, new Randomizer(rng).GetString("0123456789abcdef".ToCharArray(), 16).Length);
            }
        }
    }
}
