/*
 * A placeholder shortcut tile. Opening it shows the options window on its Shortcuts tab, where the
 * user can set up a real shortcut instead.
 */
using System;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
  public class AddShortcutViewModel : PropertyChangedBase, IAddShortcutViewModel
  {
    private readonly IAppWindowManager _appWindowManager;

    public AddShortcutViewModel(IAppWindowManager appWindowManager)
    {
      _appWindowManager = appWindowManager ?? throw new ArgumentNullException(nameof(appWindowManager));
    }

    public void Open()
    {
      _appWindowManager.ShowOptions((int)Options.OptionsTab.Shortcuts);
    }
  }
}
