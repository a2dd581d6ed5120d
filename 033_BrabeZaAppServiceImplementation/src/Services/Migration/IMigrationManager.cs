namespace BrabeZa.AppService.Implementation.Services.Migration
{
    /// <summary>
    /// Manages migration from Engine Client to Modern Client. 
    /// </summary>
    public interface IMigrationManager
    {
        void Start();
    }
}
