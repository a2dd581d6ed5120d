namespace BrabeZa.Common.Service
{
    /// <summary>
    /// The running service, so that its parts can stop it.
    /// </summary>
    public interface IWindowsService
    {
        void Stop();
    }
}
