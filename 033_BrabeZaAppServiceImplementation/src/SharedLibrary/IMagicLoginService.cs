/*
 * Sends a sign-in email, then signs in with an int token hash of the same type as the nullable
 * CurrentTokenHash; IsActivating is a separate flag.
 */
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public interface IMagicLoginService
    {
        public int? CurrentTokenHash { get; }

        public bool IsActivating { get; }

        Task<SendWebSignInEmailReply> SendWebSignInEmailAsync(string email);

        Task<SignInWithWebTokenReply> SignInWithWebTokenAsync(int tokenHash);
    }
}
