/*
 * Licensing contract covering activation by code or by an int token hash, starting a free trial,
 * requesting a web sign-in link, and two reset operations.
 */
using System.Threading.Tasks;

namespace BrabeZa.Client.Engine.Services
{
    public interface ILicensingService
    {
        void ActivateWithCode(string activationCode);

        Task<BrabeZa.AppService.Grpc.SignInWithWebTokenReply> ActivateWithTokenAsync(int tokenHash);

        void StartFreeTrial(string email, string oemManufacturer);

        void Reset();

        void ResetState();

        Task<SendSignInLinkResponse> SendWebSignInRequest(string email);
    }
}
