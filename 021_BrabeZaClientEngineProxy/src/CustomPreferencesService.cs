/*
 * Reads and writes typed values as engine preferences through IJsonRpcEngineService. Saving sends
 * the value produced by ToJson, and loading decodes Base64 and then JSON. LoadCustomProperty turns
 * engine errors into a false result instead of throwing, while SaveCustomProperty lets every
 * exception from SetPreference reach the caller.
 */
using System;
using System.Text;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Client.Engine.Services;
using Newtonsoft.Json;
using AustinHarris.JsonRpc;
using BrabeZa.Utils;

namespace BrabeZa.Client.EngineProxy
{
    public class CustomPreferencesService : ICustomPreferencesService
    {
        private readonly IJsonRpcEngineService _engineService;

        public CustomPreferencesService(IJsonRpcEngineService engineService)
        {
            _engineService = engineService;
        }

        /// <summary>
        /// Returns true only when the reply was decoded and deserialized; after a caught engine
        /// error, prefs keeps default(T) and the result is false. Only XvEngineException is caught,
        /// so a FormatException from bad Base64 or a Newtonsoft parsing exception reaches the
        /// caller.
        /// </summary>
        public bool LoadCustomProperty<T>(string key, out T prefs)
        {
            prefs = default(T);
            var retValue = false;

            try
            {
                var statusReply = _engineService.GetPreference(new GetPreferenceArgs
                {
                    Key = key
                });

                // The reply Value arrives as Base64, and its bytes are read as UTF-8 text.
                var decodedString = Encoding.UTF8.GetString(Convert.FromBase64String(statusReply.Value));
                // Decodes a value stored as a JSON string literal, so e.g. "{\"a\":1}" becomes
                // {"a":1} before deserializing.
                if (decodedString.TrimStart().StartsWith("\"")) decodedString = JsonConvert.DeserializeObject<string>(decodedString);

                prefs = JsonConvert.DeserializeObject<T>(decodedString);

                retValue = true;
            }
            catch (XvEngineException ex)
            {
                // An unactivated engine is logged at Info and a missing key at Debug; the key is
                // recognized by the inner JsonRpcException's data text. Everything else is logged
                // at Error, and all three cases return false.
                if (ex.ErrCode == XvErrorCode.XVE_CODE_NOT_ACTIVATED)
                {
                    Log.Info(h => h("LoadCustomProperty: returning null: we are not activated"));
                }
                else
                {
                    var jsonRpcException = ex.InnerException as JsonRpcException;
                    if (jsonRpcException?.data != null &&
                        jsonRpcException.data.ToString() == "key not found")
                    {
                        Log.DebugFormat(
                            "LoadPreferences: GetPreference threw an unexpected exception... key not found! key : {0}",
                            key);
                    }
                    else
                    {
                        Log.Error(h => h("LoadPreferences: GetPreference threw an unexpected exception... swallowing!"),
                            ex);
                    }
                }
            }

            return retValue;
        }

        public void SaveCustomProperty<T>(string key, T prefs)
        {
            _engineService.SetPreference(new SetPreferenceArgs
            {
                Key = key,
                Type = "string",
                Value = prefs.ToJson()
            });
        }

        private static readonly ILog Log = LogManager.GetLogger<CustomPreferencesService>();
    }
}
