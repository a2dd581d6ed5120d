namespace BrabeZa.Client.Engine.Services {
    public class SendSignInLinkResponse {
        public EmailSignInError ErrorState { get; set; }
        public int Token { get; set; }

        /// <summary>
        /// True when the request returned an error state
        /// </summary>
        public bool HasExpectedError {
            // NoError is the only non-error state; any other value means the request failed in an
            // expected way.
            get { return ErrorState != EmailSignInError.NoError; }
        }
    }
}
