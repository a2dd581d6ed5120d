/*
 * Launches an app shortcut by passing its stored path to Process.Start. A failed launch is logged
 * as an error with the shortcut's name and path and is not rethrown.
 */
using System;
using System.Diagnostics;
using Common.Logging;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
  public class AppShortcutViewModel : ShortcutViewModel
  {
    private static readonly ILog Log = LogManager.GetLogger<WebShortcutViewModel>();

    public override void Open()
    {
      try
      {
        Process.Start(AppPathOrWebLink);
      }
      catch (Exception ex)
      {
        Log.ErrorFormat("System cannot start this app {0}, path {1} error is {2}", Name, AppPathOrWebLink, ex.ToString());
      }
      
    }
  }
}
