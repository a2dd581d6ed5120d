/*
 * Single Decode call that takes a uuid string and returns a string.
 */
using System.Numerics;
using Microsoft.Extensions.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.Common.Shared.Extensions;
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public interface IFinestGreenUuidToIpDecoder
    {
        string Decode(string uuid);
    }
}
