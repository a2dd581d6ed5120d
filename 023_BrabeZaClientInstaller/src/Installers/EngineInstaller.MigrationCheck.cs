/*
 * Migration is needed when the user file exists and none of the migration-check files exist.
 */
using System.Linq;

namespace BrabeZa.Client.Installer.Installers
{
  public partial class EngineInstaller
  {
    public bool IsMigrationNeeded()
    {
      return _diskIOService.IsFileExists(_userFilePath) && !_migrationCheckFilePaths.Any(_diskIOService.IsFileExists);
    }
  }
}
