namespace BrabeZa.Client.Engine
{
    using System.ComponentModel;

    /// <summary>
    /// Configures which apps are subject to the tunnel.
    /// </summary>
    public enum SplitTunnelingSettings
    {
        /// <summary>
        /// Empty Description keeps none from producing a string of its own.
        /// </summary>
        [Description("")] none,
        disabled,
        internet,
        vpn,
        unavailable
    }
}
