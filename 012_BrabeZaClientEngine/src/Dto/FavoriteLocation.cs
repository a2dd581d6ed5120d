/*
 * Request and reply shapes for favoriting a location. The args carry the location id and the
 * desired flag plus the inherited access token, and the reply reports the resulting state under
 * "favorited".
 */
namespace BrabeZa.Client.Engine.Dto
{
    public class FavoriteLocationArgs : Args
    {
        public FavoriteLocationArgs()
        {
        }

        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Default)]
        public string Id { get; set; }

        [Newtonsoft.Json.JsonProperty("favorite", Required = Newtonsoft.Json.Required.Default)]
        public bool Favorite { get; set; }
    }

    public class FavoriteLocationReply
    {
        public FavoriteLocationReply()
        {
        }

        [Newtonsoft.Json.JsonProperty("favorited", Required = Newtonsoft.Json.Required.Default)]
        public bool Favorited { get; set; }
    }
}
