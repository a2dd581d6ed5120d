/*
 * Pairs an ApplicationStatus with the ServiceStateChangeReason given for it.
 */
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.Engine.Services
{
    public class VpnStatusEvent
    {
        public ApplicationStatus Status { get; set; }
        public ServiceStateChangeReason Reason { get; set; }
    }
}
