using System;
using System.Text;

namespace BrabeZa.Utils.Services.Random
{
    /// The randomizer class.
    public class Randomizer : IRandomizer
    {
        private readonly IRng _rng;

        /// Initializes a new instance of the <see cref="Randomizer" /> class.
        /// <param name="rng">The random number generator</param>
        public Randomizer(IRng rng)
        {
            _rng = rng ?? throw new ArgumentNullException(nameof(rng));
        }

        /// <inheritdoc />
        public string GetString(char[] symbols, int length)
        {
            var result = new StringBuilder(length);
            for (var i = 0; i < length; i++)
            {
                var randomNumber = BitConverter.ToUInt32(_rng.GetBytes(sizeof(UInt32)), 0);
                var symbol = symbols[randomNumber % symbols.Length];
                result.Append(symbol);
            }

            return result.ToString();
        }
    }
}
