/*
 * Loads, saves and deletes a stored MigrationData value.
 */
namespace BrabeZa.Client.Installer.Migration
{
    public interface IMigrationStorage
    {
        MigrationData Load();
        void Save(MigrationData value);
        void Delete();
    }
}
