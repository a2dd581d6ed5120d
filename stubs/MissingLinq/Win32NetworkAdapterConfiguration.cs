// Stand-in for MissingLinq.Linq2Management's model of the WMI class Win32_NetworkAdapterConfiguration:
// only the properties the callers read.
namespace MissingLinq.Linq2Management.Model.CIMv2
{
    public class Win32NetworkAdapterConfiguration
    {
        public string SettingID { get; set; }
        public uint InterfaceIndex { get; set; }
        public string ServiceName { get; set; }
        public string Description { get; set; }
        public string Caption { get; set; }
        public bool IPEnabled { get; set; }
    }
}
