/*
 * Presets the inherited Null property to false; everything else comes from NullToBoolConverter.
 */
namespace BrabeZa.Client.Windows.Framework.Converters
{
    public class IsNotNull : NullToBoolConverter
    {
        public IsNotNull()
        {
            Null = false;
        }
    }
}
