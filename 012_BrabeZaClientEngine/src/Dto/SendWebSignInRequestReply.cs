/*
 * Reply holding the token read from the JSON key token.
 */
using Newtonsoft.Json;
using System;

namespace BrabeZa.Client.Engine.Dto
{
    public class SendWebSignInRequestReply
    {
        [JsonProperty("token")]
        public String Token { get; set; }
    }
}
