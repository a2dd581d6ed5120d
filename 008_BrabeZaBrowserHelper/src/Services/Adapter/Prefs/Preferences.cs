namespace BrabeZa.BrowserHelper.Services.Adapter.Prefs
{
    public class Preferences
    {
        public VpnProtocol PreferredProtocol { get; set; }

        /// <summary>
        /// Copies the single property so the copy can be changed without touching the original.
        /// </summary>
        public Preferences Clone()
        {
            return new Preferences
            {
                PreferredProtocol = PreferredProtocol
            };
        }
    }
}
