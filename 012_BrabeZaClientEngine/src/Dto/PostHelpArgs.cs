/*
 * Arguments for PostHelpRequest: the user's message text and an attach_logs flag that is false
 * unless set, plus the inherited access token.
 */
namespace BrabeZa.Client.Engine.Dto
{
    public class PostHelpArgs : Args
    {
        public PostHelpArgs()
        {
        }

        [Newtonsoft.Json.JsonProperty("user_message", Required = Newtonsoft.Json.Required.Default)]
        public string UserMessage { get; set; }

        [Newtonsoft.Json.JsonProperty("attach_logs", Required = Newtonsoft.Json.Required.Default)]
        public bool AttachLogs { get; set; }
    }
}
