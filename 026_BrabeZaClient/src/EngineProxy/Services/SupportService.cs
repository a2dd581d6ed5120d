/*
 * Passes support requests to the JSON-RPC engine: help messages, log retrieval and saving, and the
 * setup-devices and set-password e-mails. Log text from the engine is converted to CRLF line
 * endings before it is returned or written to disk. Each method reports failure in its own way:
 * SendMessageToSupport throws, SaveConnectionLogs and the e-mail methods return false, and
 * GetConnectionLogs returns an error text in place of the logs.
 */
using System;
using System.Text.RegularExpressions;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.EngineProxy.Services
{
    public class SupportService : ISupportService
    {
        private readonly IJsonRpcEngineService _engineService;
        private readonly IDiskIOService _diskIoService;
        private static readonly ILog Log = LogManager.GetLogger<SupportService>();
        /// <summary>
        /// Matches an LF with no CR before it. "a\nb\r\nc" becomes "a\r\nb\r\nc", and existing CRLF
        /// pairs are not doubled.
        /// </summary>
        private static readonly Regex NixEols = new Regex("(?<!\r)\n", RegexOptions.Compiled);

        public SupportService(IJsonRpcEngineService engineService, IDiskIOService diskIoService)
        {
            _engineService = engineService;
            _diskIoService = diskIoService;
        }

        public void SendMessageToSupport(string details, bool attachLog)
        {
            Log.Warn(h => h("SendMessageToSupport: Sending message ({0}): \n{1}", attachLog ? "attaching logs" : "without logs", details));

            var reply = _engineService.PostHelpRequest(new PostHelpArgs
            {
                AttachLogs = attachLog,
                UserMessage = details,
            });
            
            // A non-blank ErrorMessage in the reply is the failure signal. Exceptions from the
            // engine call itself pass through unchanged.
            if (!string.IsNullOrWhiteSpace(reply.ErrorMessage))
            {
                throw new Exception("Failure submitting support ticket: " + reply.ErrorMessage);
            }
        }

        public bool SaveConnectionLogs(DiskLocation location)
        {
            var toFilename = location.ToString();
            Log.Debug(h => h("SaveConnectionLogs: Requesting logs..."));
        
            // GetConnectionLogs does not throw for engine errors. On failure its error text is
            // what gets written, and this method still returns true if the write succeeds.
            var logs = GetConnectionLogs();
            try
            {
                _diskIoService.WriteAllText(location, logs);
                Log.Info(p => p("SaveConnectionLogs: Logs saved to {0}", toFilename));
                return true;
            }
            catch (Exception ex)
            {
                Log.Error($"SaveConnectionLogs to {toFilename} has returned exception {ex}");
                return false;
            }
        }

        /// <summary>
        /// Engine failures become returned strings. An XvEngineException gives its Message, any
        /// other exception gives a fixed text, and a null reply or null Data gives another fixed
        /// text, so the caller gets a string in every case.
        /// </summary>
        public string GetConnectionLogs(bool containsDetails = false)
        {
            Log.Debug(h => h("GetConnectionLogs: Requesting logs..."));

            GetLogsReply reply = null;
            try
            {
                reply = _engineService.GetLogs();
            }
            catch (XvEngineException xvEx)
            {
                Log.Info(h => h("GetConnectionLogs: Engine returned exception" + xvEx.ToString()));
                return xvEx.Message;
            }
            catch (Exception ex)
            {
                Log.Error(h => h("GetConnectionLogs: Returned exception" + ex.ToString()));
                return "Engine failed to return the logs";
            }
            
            if (reply == null || reply.Data == null)
            {
                Log.Error(h => h("GetConnectionLogs: Engine returned null data"));
                return "Engine returned null data";
            }
            
            Log.Debug(h => h("GetConnectionLogs: Engine returned {0} bytes", reply.Data.Length));
            // Converts Unix line endings in the returned log text to CRLF.
            return NixEols.Replace(reply.Data, "\r\n");

        }

        public bool SendSetUpDevicesEmail()
        {
            var reply = _engineService.SendSetupDevicesEmail();
            Log.Debug("Result of SendSetupDevicesEmail is " + reply?.ErrorMessage);
            // Success needs a reply and a blank ErrorMessage; a null reply counts as failure.
            return reply != null && string.IsNullOrWhiteSpace(reply.ErrorMessage);
        }

        public bool SendSetPasswordEmail()
        {
            // This check uses IsNullOrEmpty, so a whitespace-only ErrorMessage counts as failure
            // here. In SendSetUpDevicesEmail the same reply would count as success.
            var reply = _engineService.SendSetPasswordEmail();
            Log.Debug("Result of SendSetPasswordEmail is " + reply?.ErrorMessage);
            // The App Service has no set-password e-mail call, so the reply is null: a failure.
            return reply != null && string.IsNullOrEmpty(reply.ErrorMessage);
        }
    }
}
