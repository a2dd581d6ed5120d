/*
 * A speed-test status that marks a cancelled test, always built with the Common type.
 */
using AustinHarris.JsonRpc;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils;

namespace BrabeZa.Client.Engine.Services
{
    public class SpeedTestCancelled : SpeedTestStatus
    {
        public SpeedTestCancelled() : base(SpeedTestType.Common)
        {
        }
    }
}
