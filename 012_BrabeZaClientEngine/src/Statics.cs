namespace BrabeZa.Client.Engine
{
    public static class Statics
    {
        public const string DefaultLocationText = "Smart Location";

        /// <summary>
        /// Pack URI resolves to an image embedded in the BrabeZa.Client.Windows assembly, so that
        /// assembly must ship it.
        /// </summary>
        public const string DefaultLocationFlag =
            "pack://application:,,,/BrabeZa.Client.Windows;component/Resources/BrabeZaFlag.png";
    }
}
