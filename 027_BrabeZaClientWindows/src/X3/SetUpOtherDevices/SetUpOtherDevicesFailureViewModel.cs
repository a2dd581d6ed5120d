/*
 * A dialog view model with no members of its own, passing the preferences service to
 * GenericDialogViewModelBase and implementing its interface.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.SetUpOtherDevices
{
    public class SetUpOtherDevicesFailureViewModel : GenericDialogViewModelBase, ISetUpOtherDevicesFailureViewModel
    {
        public SetUpOtherDevicesFailureViewModel(IPreferencesService prefs) : base(prefs)
        {
            
        }
    }
}
