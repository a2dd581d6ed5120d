/*
 * Caches an engine preferences object, loading it lazily through a JSON-RPC engine service and
 * writing changes back through the same service. Initialize must run first to take the service
 * from the host, since every load and save goes through it. Custom values are stored as JSON under
 * a string key, and the typed preferences use their type's full name as the key. SetPreferences
 * saves remotely first, then replaces the cache and raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Utils;
using Newtonsoft.Json;

namespace BrabeZa.Client.EngineProxy
{
    public class PreferencesService : IPreferencesService, INotifyPropertyChanged, IXesFacet
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Null until the first read of Preferences fills it.
        /// </summary>
        private IPreferences _preferences;

        private readonly object _preferencesSyncRoot = new object();

        private IJsonRpcEngineService _service;

        /// <summary>
        /// Without this call _service stays null, and loading or saving throws a
        /// NullReferenceException that the catch below does not handle.
        /// </summary>
        public void Initialize(IXesHost host)
        {
            _service = host.Service;
        }
        
        public IPreferences Preferences
        {
            get
            {
                // Double-checked locking: the inner test skips a second load when another thread
                // finished loading while this one waited for the lock.
                if (_preferences == null)
                {
                    lock (_preferencesSyncRoot)
                    {
                        if (_preferences == null)
                        {
                            _preferences = LoadPreferences();
                        }
                    }
                }
                return _preferences;
            }
            private set
            {
                _preferences = value;
                // Raises PropertyChanged for "Preferences"; the lazy load in the getter writes the
                // field directly and raises nothing.
                OnPropertyChanged();
            }
        }

        public bool LoadCustomProperty<T>(string key, out T prefs)
        {
            // Callers receive default(T) whenever false is returned.
            prefs = default(T);
            try
            {
                GetPreferenceReply reply = _service.GetPreference(new GetPreferenceArgs() { Key = key });
                // The reply value is Base64 of UTF-8 text that may hold the JSON as a quoted
                // string literal; decoding that literal yields raw JSON, e.g. "{\"a\":1}"
                // becomes {"a":1}.
                string json = Encoding.UTF8.GetString(Convert.FromBase64String(reply.Value));
                if (json.TrimStart().StartsWith("\"")) json = JsonConvert.DeserializeObject<string>(json);
                // A Base64 FormatException or a JSON mismatch with T is not an XvEngineException,
                // so it propagates to the caller.
                prefs = JsonConvert.DeserializeObject<T>(json);
                return true;
            }
            catch (XvEngineException e)
            {
                if (e.ErrCode == ErrorCode.LIB_NOT_ACTIVATED)
                {
                    // we are not activated and this will never succeed
                    Log.Info(h => h("LoadCustomProperty: returning null: we are not activated"));
                    return false;
                }
                var rpcException = e.InnerException as AustinHarris.JsonRpc.JsonRpcException;
                // A missing key is recognised only by this exact message text.
                if (rpcException != null && rpcException.message == "key not found")
                {
                    // the only other exception that is thrown when a key does not exist
                    return false;
                }
                // unlikely
                Log.Error(h => h("LoadPreferences: GetPreference threw an unexpected exception... swallowing!"), e);
                return false;
            }
        }

        public void SaveCustomProperty<T>(string key, T prefs)
        {
            // Errors from SetPreference are not caught here.
            _service.SetPreference(new SetPreferenceArgs() { Key = key, Type = "string", Value = prefs.ToJson() });
        }

        public void SetPreferences(Engine.Preferences prefs)
        {
            // Saving before updating the cache means a failed save leaves the cached preferences
            // and subscribers untouched.
            SaveCustomProperty(prefs.GetType().FullName, prefs);
            Preferences = prefs;
        }

        // load the preferences
        private Engine.Preferences LoadPreferences()
        {
            Engine.Preferences prefs = null;
            // This key matches SetPreferences only when the saved object's runtime type is exactly
            // Engine.Preferences, because that method keys by prefs.GetType().
            if (LoadCustomProperty(typeof(Engine.Preferences).FullName, out prefs))
            {
                // successfull load
                return prefs;
            }
            else
            {
                // load failed, return new default preferences (won't be saved though)
                return new Engine.Preferences();
            }
        }

        #region Property change boilerplate

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate keeps it from becoming null if the last handler unsubscribes
            // between the check and the call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
