/*
 * Extension methods that convert between the BrabeZa.Common.Networking AdapterType and the
 * AdapterType this namespace resolves, matching members by name.
 */
using BrabeZa.Common.Networking;

namespace BrabeZa.SystemService.Grpc
{
    public static class AdapterTypeMapping
    {
        public static AdapterType ToGrpcAdapterType(this BrabeZa.Common.Networking.AdapterType adapterType)
        {
            // Matching is by member name with case ignored, not by numeric value; a name with no
            // counterpart makes Enum.Parse throw ArgumentException.
            return (AdapterType)System.Enum.Parse(typeof(AdapterType), adapterType.ToString(), true);
        }

        public static BrabeZa.Common.Networking.AdapterType ToAdapterType(this AdapterType adapterType)
        {
            return (BrabeZa.Common.Networking.AdapterType)System.Enum.Parse(
                typeof(BrabeZa.Common.Networking.AdapterType), adapterType.ToString(), true);
        }
    }
}
