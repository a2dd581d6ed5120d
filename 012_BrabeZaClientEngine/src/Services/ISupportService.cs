/*
 * Support contract for messaging support with an optional log, saving or returning connection
 * logs, and sending setup and password emails.
 */
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils.Services;

namespace BrabeZa.Client.Engine.Services
{
    public interface ISupportService
    {
        void SendMessageToSupport(string details, bool attachLog);
        
        bool SaveConnectionLogs(DiskLocation location);

        string GetConnectionLogs(bool containsDetails = false);

        bool SendSetUpDevicesEmail();

        bool SendSetPasswordEmail();
    }
}
