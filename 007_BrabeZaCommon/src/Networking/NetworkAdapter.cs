/*
 * Wraps one WMI network adapter object, exposing its GUID as Id and calling its Enable and Disable
 * WMI methods. It also holds the collection the object came from, and disposing the adapter
 * disposes that collection rather than the object.
 */
namespace BrabeZa.Common.Networking
{
    using System.Management;
    using System;

    public class NetworkAdapter : INetworkAdapter, IDisposable
    {
        private readonly ManagementObject _wmiObject;
        private readonly ManagementObjectCollection _sourceCollection;

        public NetworkAdapter(ManagementObject wmiObject, ManagementObjectCollection sourceCollection)
        {
            _wmiObject = wmiObject ?? throw new ArgumentNullException(nameof(wmiObject));
            _sourceCollection = sourceCollection ?? throw new ArgumentNullException(nameof(sourceCollection));
        }

        /// <summary>
        /// Null when the GUID value is null.
        /// </summary>
        public string Id => _wmiObject.Properties["GUID"]?.Value?.ToString();

        public void Enable()
        {
            _wmiObject.InvokeMethod("Enable", null);
        }

        public void Disable()
        {
            _wmiObject.InvokeMethod("Disable", null);
        }

        public void Dispose()
        {
            _sourceCollection.Dispose();
        }
    }
}
