using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.Engine.Services
{
    /// <summary>
    /// Status changed event
    /// </summary>
    public class VpnStatusEvent
    {
        /// <summary>
        /// the vpn status
        /// </summary>
        public ApplicationStatus Status { get; set; }

        /// <summary>
        /// the reason for the status change
        /// </summary>
        public ServiceStateChangeReason Reason { get; set; }
    }
}
