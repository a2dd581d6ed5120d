/*
 * Message binds the simple_message, button_text and button_url keys onto its IMessage members, and
 * GetMessagesReply wraps a list of them. Message declares no constructor, so the compiler's
 * default one is used. A missing "messages" key leaves the list null.
 */
using System.Collections.Generic;
using BrabeZa.Client.Engine.Entities;

namespace BrabeZa.Client.Engine.Dto
{
    public class Message : IMessage
    {
        [Newtonsoft.Json.JsonProperty("simple_message", Required = Newtonsoft.Json.Required.Default)]
        public string MessageBody { get; set; }

        [Newtonsoft.Json.JsonProperty("button_text", Required = Newtonsoft.Json.Required.Default)]
        public string Button { get; set; }

        [Newtonsoft.Json.JsonProperty("button_url", Required = Newtonsoft.Json.Required.Default)]
        public string ButtonLink { get; set; }
    }

    public class GetMessagesReply
    {
        public GetMessagesReply()
        {
        }

        [Newtonsoft.Json.JsonProperty("messages", Required = Newtonsoft.Json.Required.Default)]
        public IList<Message> Messages { get; set; }
    }
}
