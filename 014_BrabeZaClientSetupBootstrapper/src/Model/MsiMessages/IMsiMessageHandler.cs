/*
 * Contract for answering a Windows Installer message, given its type and data fields.
 */
using System.Collections.Generic;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.MsiMessages
{
    public interface IMsiMessageHandler
    {
        MsiMessageResult Handle(InstallMessage messageType, IEnumerable<string> data);
    }
}
