/*
 * Wraps the selected location detail under "selected_location" for the SelectLocation call and
 * adds the inherited access token.
 */
namespace BrabeZa.Client.Engine.Dto
{
    public class SelectedLocationArgs : Args
    {
        public SelectedLocationArgs()
        {
        }

        [Newtonsoft.Json.JsonProperty("selected_location", Required = Newtonsoft.Json.Required.Default)]
        public SelectedLocationDetailArgs SelectedLocation { get; set; }
    }
}
