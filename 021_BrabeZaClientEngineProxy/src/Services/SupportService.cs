/*
 * Passes support requests, log downloads and account emails through to the engine's JSON-RPC
 * service. GetConnectionLogs turns every failure into a human-readable string instead of throwing.
 * SaveConnectionLogs writes that string to disk, so a saved file may hold an error message instead
 * of logs.
 */
using System;
using System.Text.RegularExpressions;
using Common.Logging;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils;
using BrabeZa.Utils.Annotations;
using BrabeZa.Utils.Services;

namespace BrabeZa.Client.EngineProxy.Services
{
    [UsedImplicitly]
    public class SupportService : ISupportService
    {
        private static readonly ILog Log = LogManager.GetLogger<SupportService>();

        private readonly IJsonRpcEngineService _engineService;
        private readonly IDiskIOService _diskIoService;
        /// <summary>
        /// Matches a line feed that has no carriage return before it, so existing CRLF pairs are
        /// left alone.
        /// </summary>
        private static readonly Regex NixEols = new Regex("(?<!\r)\n", RegexOptions.Compiled);

        public SupportService(IJsonRpcEngineService engineService, IDiskIOService diskIoService)
        {
            _engineService = engineService;
            _diskIoService = diskIoService;
        }

        public void SendMessageToSupport(string details, bool attachLog)
        {
            // The user's full message text is written to the log before it is posted.
            Log.Warn(h =>
                h("SendMessageToSupport: Sending message ({0}): \n{1}",
                    attachLog ? "attaching logs" : "without logs", details));

            _engineService.PostHelpRequest(new PostHelpArgs { AttachLogs = attachLog, UserMessage = details});
        }

        public bool SaveConnectionLogs(DiskLocation location)
        {
            var toFilename = location.ToString();
            Log.Debug(h => h("SaveConnectionLogs: Requesting logs..."));
            var logs = GetConnectionLogs();
            try
            {
                // Returns false only when the write throws; an error text returned by
                // GetConnectionLogs is still written and reported as true.
                _diskIoService.WriteTextToFile(location, logs);

                Log.Info(h => h("SaveConnectionLogs: Logs saved to {0}", toFilename));
                return true;
            }
            catch (Exception ex)
            {
                Log.Error($"SaveConnectionLogs to {toFilename} has returned exception {ex}");
            }
            return false;
        }

        public string GetConnectionLogs(bool containsDetails = false)
        {
            Log.Debug(h => h("GetConnectionLogs: Requesting logs..."));
            GetLogsReply result = null;

            try
            {
                var args = new GetLogsArgs();
                // The detailed request differs only in its Format value; the default request
                // leaves Format unset.
                if (containsDetails)
                {
                    args = new GetLogsArgs
                    {
                        Format = "include_redacted"
                    };
                }
                result = _engineService.GetLogs(args);
            }
            catch (XvEngineException xvEx)
            {
                Log.Info(h => h("GetConnectionLogs: Engine returned exception" + xvEx));
                // An engine error's message is returned as if it were the log text.
                return xvEx.Message;
            }
            catch (Exception ex)
            {
                Log.Error(h => h("GetConnectionLogs: Returned exception" + ex));
                return "Engine failed to return the logs";
            }

            if (result == null || result.Data == null)
            {
                Log.Error(h => h("GetConnectionLogs: Engine returned null data"));
                return "Engine returned null data";
            }
            Log.Debug(h => h("GetConnectionLogs: Engine returned {0} bytes", result.Data.Length));

            // Normalises line ends to CRLF, e.g. "a\nb\r\nc" becomes "a\r\nb\r\nc".
            return NixEols.Replace(result.Data, "\r\n");
        }

        public bool SendSetUpDevicesEmail()
        {
            var reply = _engineService.SendSetupDevicesEmail();
            Log.Debug($@"Result of SendSetupDevicesEmail is {reply?.ErrorMessage}");
            // Success means the reply carries a null or empty ErrorMessage.
            return string.IsNullOrEmpty(reply.ErrorMessage);
        }

        public bool SendSetPasswordEmail()
        {
            var reply = _engineService.SendSetPasswordEmail();
            Log.Debug($@"Result of SendSetPasswordEmail is {reply?.ErrorMessage}");
            return string.IsNullOrEmpty(reply.ErrorMessage);
        }
    }
}
