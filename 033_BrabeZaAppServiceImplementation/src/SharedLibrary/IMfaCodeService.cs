/*
 * Requests a code, then validates a string code; both calls are asynchronous.
 */
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public interface IMfaCodeService
    {
        Task<RequestMfaCodeReply> RequestMfaCodeAsync();
        Task<ValidateMfaCodeReply> ValidateMfaCodeAsync(string code);
    }
}
