/*
 * Turns a uuid string into text through the native decoder call and returns whatever the native
 * side wrote into the buffer.
 */
using System.Text;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public class FinestGreenUuidToIpDecoder : IFinestGreenUuidToIpDecoder
    {
        public string Decode(string uuid)
        {
            // A capacity of 100 sets the buffer size that is handed to the native code.
            var sb = new StringBuilder(100);
            NativeMethods.belvinex_misdirection(uuid, sb);
            return sb.ToString();
        }
    }
}
