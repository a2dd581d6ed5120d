/*
 * Submits a support ticket request asynchronously and returns a string.
 */
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public interface ISupportContactService
    {
        Task<string> SubmitSupportTicketAsync(SubmitSupportTicketRequest request);
    }
}
