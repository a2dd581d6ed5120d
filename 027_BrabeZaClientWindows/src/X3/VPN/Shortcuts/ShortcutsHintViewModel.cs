/*
 * Screen for the shortcuts hint. Activating it records in settings that the hint has been shown.
 * Close asks the screen to close itself.
 */
using Caliburn.Micro;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Client.Windows.Managers.Settings;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
  public class ShortcutsHintViewModel : Screen, IShortcutsHintViewModel
  {
    private readonly ISettingsService _settingsService;
    public ShortcutsHintViewModel(ISettingsService settingsService)
    {
      _settingsService = settingsService;
    }

    protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
    {
      await base.OnActivateAsync(cancellationToken);
      // Set right after activation, so the flag is recorded once the hint is displayed, before the
      // user closes it.
      _settingsService.HasShortcutsHintBeenShown = true;
    }
  
    public void Close()
    {
      this.TryClose();
    }
  }
}
