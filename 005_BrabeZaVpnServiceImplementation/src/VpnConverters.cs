/*
 * Maps the gRPC Lightway cipher enum to the lowercase strings used in configuration; any value
 * other than Aes or Chacha20 throws ArgumentOutOfRangeException.
 */
using System;
using BrabeZa.VpnService.Grpc;

namespace BrabeZa.VpnService.Implementation
{
    public static class VpnConverters
    {
        public static string ToConfigString(this VpnLightwayCipher cipher)
        {
            return cipher switch
            {
                VpnLightwayCipher.Aes => "aes",
                VpnLightwayCipher.Chacha20 => "chacha20",
                _ => throw new ArgumentOutOfRangeException("cipher", cipher, "Invalid cipher"),
            };
        }
    }
}
