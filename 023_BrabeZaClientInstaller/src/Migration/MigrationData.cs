/*
 * Persisted migration state, holding whether logging is enabled.
 */
namespace BrabeZa.Client.Installer.Migration
{
    public class MigrationData
    {
        public bool IsLoggingEnabled { get; set; }
    }
}
