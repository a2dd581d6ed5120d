namespace BrabeZa.Utils.Services.Random
{
    public interface IRandomizer
    {
        /// <summary>
        ///     Returns a string of length symbols, each picked at random from symbols.
        /// </summary>
        string GetString(char[] symbols, int length);
    }
}
