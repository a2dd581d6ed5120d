namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// Starts the client with the user's session, or stops doing so.
    /// </summary>
    public interface IAutorunService
    {
        void EnableAutorun(bool enable);
    }
}
