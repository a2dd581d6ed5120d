/*
 * Declares a presence check, a driver update check, and asynchronous remove and install
 * operations.
 */
using System.Threading.Tasks;

namespace BrabeZa.Client.Installer.Installers
{
  public interface ITAPInstaller
  {
    bool IsInstalled();

	bool DriverRequiresUpdate();
    
    Task Remove();
    
    Task Install();
  }
}
