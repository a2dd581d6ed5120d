/*
 * Declares the operations a caller uses to install, start, stop, migrate and query an engine
 * component.
 */
using System.Threading.Tasks;

namespace BrabeZa.Client.Installer.Installers
{
  public interface IEngineInstaller
  {
    Task Start();
    Task Stop();
    Task Restart();
    Task Install();

    Task Uninstall();

    bool IsInstalled();

    bool IsStarted();

    int Migrate();

    bool IsMigrationNeeded();
  }
}
