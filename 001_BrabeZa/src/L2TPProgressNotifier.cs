/*
 * Gives the progress parser an L2TP-specific key table: the base constructor's table is replaced
 * here, so each output line is matched against these keys instead.
 */
namespace BrabeZa
{
    internal class L2TPProgressNotifier : OvpnProgressNotifier
    {
        public L2TPProgressNotifier()
        {
            // The first key found in a line wins, so order matters: "Authenticated" comes before
            // "Authenticate" so that it reports 90 rather than 40. "Connected" is last so that the
            // longer keys that contain it are tried first.
            Mapping = new MappingEntry[]
            {
                new MappingEntry("OpenPort", 5),
                new MappingEntry("PortOpened", 10),
                new MappingEntry("ConnectDevice", 15),
                new MappingEntry("AllDevicesConnected", 25),
                new MappingEntry("DeviceConnected", 20),
                new MappingEntry("Authenticated", 90),
                new MappingEntry("Authenticate", 40),
                new MappingEntry("AuthNotify", 50),
                new MappingEntry("Projected", 80),
                new MappingEntry("Connected", 100),
            };
        }
    }
}
