namespace BrabeZa.Client.Engine.Services {
    /// <summary>
    /// Class represents a location with specified DIP 
    /// </summary>
    public class DipLocation : Location {
        /// <summary>
        /// DIP
        /// </summary>
        public string Ip { get; set; }
    }
}
