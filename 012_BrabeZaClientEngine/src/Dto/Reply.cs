namespace BrabeZa.Client.Engine.Dto
{
    /// <summary>
    /// Generic reply for commands that record errors but do not return a result.
    /// </summary>
    public class Reply
    {
        public Reply()
        {
        }

        [Newtonsoft.Json.JsonProperty("error_message", Required = Newtonsoft.Json.Required.Default)]
        public string ErrorMessage { get; set; }
    }
}
