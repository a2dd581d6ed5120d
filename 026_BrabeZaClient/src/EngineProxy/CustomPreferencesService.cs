/*
 * Reads and writes typed custom preferences through the JSON-RPC engine service. Loading fetches
 * the stored value, decodes it from Base64 to UTF-8 text, unwraps a JSON string literal if
 * present, and deserializes the result into the requested type. Known engine errors are logged and
 * reported through a false return. Saving sends the value serialized with ToJson under type
 * "string".
 */
using System;
using System.Text;
using Common.Logging;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Proteus.Adapter.Errors;
using BrabeZa.Common.Shared.Extensions;
using Newtonsoft.Json;

namespace BrabeZa.Client.EngineProxy
{
    public class CustomPreferencesService : ICustomPreferencesService
    {
        private static readonly ILog Log = LogManager.GetLogger<CustomPreferencesService>();
        private readonly IJsonRpcEngineService _engineService;

        public CustomPreferencesService( IJsonRpcEngineService engineService )
        {
            _engineService = engineService;
        }

        /// <summary>
        /// Returns true only after deserialization succeeds; otherwise prefs stays default. Only
        /// XvEngineException is caught, so anything else propagates, including a FormatException
        /// from a malformed Base64 value.
        /// </summary>
        public bool LoadCustomProperty<T>(  string key, out T prefs )
        {
            prefs = default( T );
            bool isSuccessful = false;

            try
            {
                GetPreferenceReply getPreferenceReply
                    = _engineService.GetPreference( new GetPreferenceArgs { Key = key } );
                // The stored value arrives as Base64-encoded UTF-8 text.
                var decodedValue = Encoding.UTF8.GetString( Convert.FromBase64String( getPreferenceReply.Value ) );
                // Unwraps the quoted JSON string, if present, so the inner JSON can be parsed.
                if( decodedValue.TrimStart().StartsWith( "\"", StringComparison.Ordinal ) )
                {
                    // Example: decoded text "{\"a\":1}" wrapped in quotes becomes {"a":1}, which
                    // the next step then parses as the target type.
                    decodedValue = JsonConvert.DeserializeObject<string>( decodedValue );
                }
                prefs = JsonConvert.DeserializeObject<T>( decodedValue );
                isSuccessful = true;
            }
            catch( XvEngineException ex )
            {
                // All three branches return false and differ only in log level: info when not
                // activated, debug for a missing key, error otherwise.
                if( ex.ErrCode == XvEngineErrorCodes.ErrNotActivated )
                {
                    Log.Info( h => h( "LoadCustomProperty: returning null: we are not activated") );
                }
                else if( (ex.InnerException as AppServiceException)?.ErrorText == "key not found")
                {
                    Log.DebugFormat( "LoadPreferences: GetPreference threw an unexpected exception... key not found! key : {0}", key );
                }
                else
                {
                    Log.Error( h => h( "LoadPreferences: GetPreference threw an unexpected exception... swallowing!" ), ex );
                }
            }

            return isSuccessful;
        }

        /// <summary>
        /// Unlike loading, this method catches nothing, so any exception from SetPreference reaches
        /// the caller.
        /// </summary>
        public void SaveCustomProperty<T>( string key, T prefs )
        {
            _engineService.SetPreference(
                new SetPreferenceArgs
                    {
                        Key = key,
                        Type = "string",
                        Value = prefs.ToJson()
                    } );
        }
    }
}
