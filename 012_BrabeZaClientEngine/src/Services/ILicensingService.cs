namespace BrabeZa.Client.Engine.Services
{
    /// <summary>
    /// Activation, free-trial and sign-in operations for the license.
    /// </summary>
    public interface ILicensingService
    {
        void ActivateWithCode(string activationCode);

        void ActivateWithToken(string token);

        void StartFreeTrial(string email, string oemManufacturer);

        void Reset();

        void ResetState();

        /// <summary>
        /// Returns the service response rather than throwing for sign-in link failures.
        /// </summary>
        SendSignInLinkResponse SendWebSignInRequest(string email);
    }
}
