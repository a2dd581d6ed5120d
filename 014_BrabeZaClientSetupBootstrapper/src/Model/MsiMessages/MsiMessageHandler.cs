/*
 * Turns MSI messages raised during package execution into prompts and results. Handle asks the
 * message service to parse the raw message, then shows an error or disconnect-failure prompt
 * through the shell. It returns the reply for the MSI engine plus an optional bundle-level action,
 * which Applier stores for its completion handlers. Messages that were not parsed yield NoMessage;
 * recognised but unsupported types are logged and yield NoAction.
 */
using System;
using System.Collections.Generic;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.Services.Logging;
using BrabeZa.Client.Setup.Bootstrapper.UI;
using BrabeZa.Client.Setup.Bootstrapper.UI.Errors;
using BrabeZa.Client.Setup.Shared.MsiMessages;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.MsiMessages
{
    public class MsiMessageHandler : IMsiMessageHandler
    {
        private readonly IMsiMessageService _messageService;
        private readonly IShell _shell;

        private readonly ILog _log;

        public MsiMessageHandler(
            IMsiMessageService messageService,
            IShell shell,
            ILog log = null
        )
        {
            this._messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
            this._shell = shell ?? throw new ArgumentNullException(nameof(shell));

            this._log = log ?? NoOpLog.Instance;
        }

        public MsiMessageResult Handle(InstallMessage messageType, IEnumerable<string> data)
        {
            XvMsiMessage message = this._messageService.GetMessage(messageType, data);

            // The disconnect case is tested first, so a message that matches both patterns is
            // treated as a disconnect failure.
            switch (message)
            {
                case DisconnectErrorMessage disconnectErrorMessage:
                    return this.ProcessDisconnectFailedMessage();
                case ErrorMessage errorMessage:
                    return this.ProcessErrorMessage(errorMessage);
                case null:
                    return MsiMessageResult.NoMessage;
                default:
                    return this.ProcessUnsupportedMessageType(message.Type);
            }
        }

        private MsiMessageResult ProcessErrorMessage(ErrorMessage error)
        {
            // Both choices close the shell and carry a None bundle action, which Applier later
            // maps to Result.None; only the MSI reply differs, No for None and Yes for Report. Any
            // other choice throws, and Applier's catch reports the exception.
            ErrorAction action = this._shell.ShowError(error.Text);

            switch (action)
            {
                case ErrorAction.None:
                    this._shell.Deactivate();
                    return new MsiMessageResult(Result.No, ErrorAction.None);
                case ErrorAction.Report:
                    this._shell.Deactivate();
                    return new MsiMessageResult(Result.Yes, ErrorAction.None);
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action, "");
            }
        }

        private MsiMessageResult ProcessDisconnectFailedMessage()
        {
            DisconnectFailedResult action = this._shell.ShowDisconnectFailed();

            // Reboot and None abort the package and close the shell, and Reboot later becomes
            // Result.Restart in Applier. Retry and Ignore return to the progress view with no
            // bundle action, which clears any action Applier stored earlier.
            switch (action)
            {
                case DisconnectFailedResult.Reboot:
                    this._shell.Deactivate();
                    return new MsiMessageResult(Result.Abort, ErrorAction.Reboot);
                case DisconnectFailedResult.Retry:
                    this._shell.ShowProgress();
                    return new MsiMessageResult(Result.Retry);
                case DisconnectFailedResult.Ignore:
                    this._shell.ShowProgress();
                    return new MsiMessageResult(Result.Ignore);
                case DisconnectFailedResult.None:
                    this._shell.Deactivate();
                    return new MsiMessageResult(Result.Abort, ErrorAction.None);
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action, "");
            }
        }

        private MsiMessageResult ProcessUnsupportedMessageType(XvMsiMessageType type)
        {
            this._log.Warn($"Unsupported message type {type}, ignoring");
            return MsiMessageResult.NoAction;
        }
    }
}
