/*
 * Token and error state returned for a sign-in link request.
 */
using System;

namespace BrabeZa.Client.Engine.Services
{
    public class SendSignInLinkResponse
    {
        public String Token { get; set; }
        public EmailSignInError ErrorState { get; set; }
        /// <summary>
        /// True for any ErrorState other than the enum's default value.
        /// </summary>
        public bool HasExpectedError { get { return this.ErrorState != default(EmailSignInError); } }
    }
}
