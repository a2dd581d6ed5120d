/*
 * Sets the server name and device name to null on each SharpRaven JSON packet it creates, then
 * returns that packet.
 */
using SharpRaven;
using SharpRaven.Data;

namespace BrabeZa.Client.Installer.CLI

{
    public class CustomJsonPacketFactory : JsonPacketFactory
    {
        protected override JsonPacket OnCreate(JsonPacket jsonPacket)
        {
            jsonPacket.ServerName = null;
            jsonPacket.Contexts.Device.Name = null;
            return jsonPacket;
        }
    }
}
