/*
 * Declares a presence check plus asynchronous remove, install and update operations.
 */
using System.Threading.Tasks;

namespace BrabeZa.Client.Installer.Installers
{
  public interface ISplitTunnelInstaller
  {
    bool IsInstalled();
    Task Remove();
    Task Install();
    Task Update();
  }
}
