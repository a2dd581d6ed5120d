namespace BrabeZa.AppService.Implementation.Services
{
    /// <summary>
    /// Sends update requests to the actual updater service.
    /// </summary>
    public interface IAutoUpdateService
    {
        /// <summary>
        /// Begins sending update requests.
        /// </summary>
        void Start();
    }
}
