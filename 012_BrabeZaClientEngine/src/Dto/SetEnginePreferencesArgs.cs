/*
 * Sends a full Preferences object under the capitalized "Preferences" key, the same key that
 * GetEnginePreferencesReply reads.
 */
namespace BrabeZa.Client.Engine.Dto
{
    /// <summary>
    /// Args for SetEnginePreferences
    /// </summary>
    public class SetEnginePreferencesArgs : Args
    {
        public SetEnginePreferencesArgs()
        {
        }

        [Newtonsoft.Json.JsonProperty("Preferences", Required = Newtonsoft.Json.Required.Default)]
        public Preferences Preferences { get; set; }
    }
}
