/*
 * Turns MSI warning messages tagged "XVMSIMESSAGE" into typed messages. The second data entry is
 * parsed as JSON, its Type picks ErrorMessage or DisconnectErrorMessage, and any other case yields
 * null.
 */
using BrabeZa.Client.Setup.Bootstrapper.Services.Logging;
using BrabeZa.Client.Setup.Shared.MsiMessages;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrabeZa.Client.Setup.Bootstrapper.Services
{
    public class MsiMessageService : IMsiMessageService
    {
        private readonly ILog _log;

        public MsiMessageService(ILog log = null)
        {
            _log = log ?? NoOpLog.Instance;
        }

        public XvMsiMessage GetMessage(InstallMessage messageType, IEnumerable<string> data)
        {
            // Non-warnings and untagged data return null without parsing. A null data sequence
            // throws here, outside the try.
            if (messageType != InstallMessage.Warning || data.FirstOrDefault() != "XVMSIMESSAGE")
                return null;

            try
            {
                var serialized = data.Skip(1).FirstOrDefault();
                // The payload is parsed once generically just to read Type, then again as the
                // concrete class. A missing payload or bad JSON lands in the catch and returns
                // null.
                var msiMessage = JsonConvert.DeserializeObject<XvMsiMessage>(serialized);

                switch (msiMessage.Type)
                {
                    case XvMsiMessageType.Error:
                        return JsonConvert.DeserializeObject<ErrorMessage>(serialized);

                    case XvMsiMessageType.DisconnectError:
                        return JsonConvert.DeserializeObject<DisconnectErrorMessage>(serialized);

                    default:
                        return null;
                }
            }
            catch (Exception e)
            {
                _log.Error("Error deserializing MSI message." + Environment.NewLine + e.ToString());
                return null;
            }
        }
    }
}
