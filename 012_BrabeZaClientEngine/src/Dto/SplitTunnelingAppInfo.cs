namespace BrabeZa.Client.Engine.Dto
{
    /// <summary>
    /// Plain data holder; Address is never validated and may be null.
    /// </summary>
    public class SplitTunnelingAppInfo
    {
        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        public string Address { get; set; }
    }
}
