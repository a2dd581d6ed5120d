/*
 * Adds nothing to GenericDialogViewModelBase beyond implementing its interface; the constructor
 * only forwards the preferences service to the base class.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.SetUpOtherDevices
{
    public class SetUpOtherDevicesSuccessViewModel : GenericDialogViewModelBase, ISetUpOtherDevicesSuccessViewModel
    {
        public SetUpOtherDevicesSuccessViewModel(IPreferencesService prefs) : base(prefs)
        {
            
        }
    }
}
