using Xc;

namespace BrabeZa.AppService.Implementation.Services.Dip
{
    /// <summary>
    /// One server endpoint of an unlocked dedicated IP, as cached for connecting.
    /// </summary>
    public class DipConfiguration
    {
        public string Ip { get; set; }

        public string Host { get; set; }

        public ushort Port { get; set; }

        public VpnProtocol Protocol { get; set; }
    }
}
