namespace BrabeZa.Utils.Services.Wmi
{
    /// <summary>
    /// The Win32_SystemDriver properties the callers read.
    /// </summary>
    public class WmiSystemDriver
    {
        public string Name { get; set; }
        public string PathName { get; set; }
        public string State { get; set; }
    }

    /// <summary>
    /// The Win32_NetworkAdapter properties the callers read.
    /// </summary>
    public class WmiNetworkAdapter
    {
        public string DeviceID { get; set; }
        public string Name { get; set; }
        public string ServiceName { get; set; }
        public string NetConnectionID { get; set; }
        public bool? NetEnabled { get; set; }
    }
}
