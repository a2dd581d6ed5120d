/*
 * Finds the proxy for a URL by asking three sources in turn and keeping the first non-empty
 * answer: the framework's internal auto-proxy script engine reached by reflection, the system web
 * proxy, and the legacy default proxy. The constructor builds the engine once and records which
 * GetProxies signature this runtime offers. If that setup throws, the engine fields stay null and
 * the script-engine step falls back to an empty string inside its catch. Each step turns
 * exceptions into an empty string meaning "no proxy".
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Reflection;

namespace BrabeZa
{
    
    internal class ProxyDetector
    {
        /// <summary>
        /// Compared with the enum member name returned by the older GetProxies signature.
        /// </summary>
        private const string ExecutionSuccess = "ExecutionSuccess";

        // There are many internal classes that are required for this class to work and must be called via reflection
        // System.Net.AutoWebProxyScriptEngine
        private bool _dotNet4;
        /// <summary>
        /// Holds the AutoWebProxyState type, or null when the runtime lacks it; null selects the
        /// newer call shape.
        /// </summary>
        private Type _enumType;
        private object _webProxyScriptEngineInstance;
        private MethodInfo _getProxiesMethod;

        public ProxyDetector()
        {
            try
            {
                CreateEngineInstance();
            }
            catch (Exception)
            {
                // No script engine on this runtime (Mono): only the system and default proxies are asked.
            }
        }

        /// <summary>
        /// An invalid or relative url makes new Uri throw; the exception is not caught here. The
        /// result bypasses local addresses and uses the default network credentials, or is null
        /// when all three sources are empty.
        /// </summary>
        public WebProxy GetProxy(string url)
        {
            var uri = new Uri(url);
            string proxy = GetProxyByScriptEngine(uri);
            if (string.IsNullOrEmpty(proxy))
            {
                proxy = GetSystemWebProxy(uri);
            }
            if (string.IsNullOrEmpty(proxy))
            {
                proxy = GetDefaultProxy();
            }
            if (string.IsNullOrEmpty(proxy))
            {
                return null;
            }
            return new WebProxy(proxy, true) { Credentials = CredentialCache.DefaultNetworkCredentials };
        }

        private string GetProxyByScriptEngine(Uri url)
        {
            try
            {
                var potentialProxies = new List<string>();
                if (_dotNet4)
                {
                    // Newer shape: GetProxies(Uri, ref IList<string>) returns bool. The list
                    // placed in the ref slot is read only when the call reports true.
                    var parameters = new object[] { url, null };
                    var proxies = new List<string>();
                    parameters[1] = proxies;
                    var found = (bool)_getProxiesMethod.Invoke(_webProxyScriptEngineInstance, parameters);
                    if (found)
                    {
                        potentialProxies.AddRange(proxies);
                    }
                }
                else
                {
                    // Older shape: GetProxies(Uri, bool, ref AutoWebProxyState). Reflection copies
                    // the ref result back into parameters[2], and the returned proxies are used
                    // only when that state is named ExecutionSuccess.
                    var parameters = new object[] { url, false, null };
                    var proxies = (StringCollection)_getProxiesMethod.Invoke(_webProxyScriptEngineInstance, parameters);
                    if (parameters[2] == null)
                    {
                        return string.Empty;
                    }
                    var state = Enum.GetName(_enumType, parameters[2]);
                    if (state == ExecutionSuccess)
                    {
                        potentialProxies.AddRange(proxies.Cast<string>());
                    }
                }

                // Only the first candidate is used, e.g. ["a:8080", "b:8080"] gives "a:8080".
                return potentialProxies.Count > 0 ? potentialProxies[0] : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private static string GetSystemWebProxy(Uri url)
        {
            try
            {
                var proxy = WebRequest.GetSystemWebProxy();
                Uri found = proxy.GetProxy(url);
                // For a destination that bypasses the proxy, the system proxy returns the
                // destination itself, so equal URIs mean "no proxy".
                if (url.AbsoluteUri != found.AbsoluteUri)
                {
                    return found.AbsoluteUri;
                }
                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private static string GetDefaultProxy()
        {
            try
            {
                // With no default proxy configured, Address is null; the resulting exception ends
                // up as an empty string.
                var proxy = WebProxy.GetDefaultProxy();
                return proxy.Address.AbsoluteUri;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private void CreateEngineInstance()
        {
            Assembly asm = Assembly.GetAssembly(typeof(WebProxy));
            // If this type is absent, engineType is null and the next call throws, which the
            // constructor's catch absorbs.
            Type engineType = asm.GetType("System.Net.AutoWebProxyScriptEngine");

            ConstructorInfo ctor = engineType.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                new[] { typeof(WebProxy), typeof(bool) }, null);

            _webProxyScriptEngineInstance = ctor.Invoke(new object[] { new WebProxy(), true });

            PropertyInfo autoDetectProperty = engineType.GetProperty("AutomaticallyDetectSettings",
                BindingFlags.Instance | BindingFlags.NonPublic);

            autoDetectProperty.SetValue(_webProxyScriptEngineInstance, true, null);

            _enumType = asm.GetType("System.Net.AutoWebProxyState");

            // The absence of the AutoWebProxyState enum is what selects the newer GetProxies
            // signature below.
            _dotNet4 = _enumType == null;

            if (_enumType == null)
            {
                _getProxiesMethod = engineType.GetMethod("GetProxies",
                    BindingFlags.Instance | BindingFlags.NonPublic,
                    null, new[] { typeof(Uri), typeof(IList<string>).MakeByRefType() }, null);
            }
            else
            {
                _getProxiesMethod = engineType.GetMethod("GetProxies",
                    BindingFlags.Instance | BindingFlags.NonPublic,
                    null, new[] { typeof(Uri), typeof(bool), _enumType.MakeByRefType() }, null);
            }
        }
    }
}
