/*
 * Dialog model for a required reboot. Close ends it with ErrorAction.None and Reboot with
 * ErrorAction.Reboot; the class only reports the choice and restarts nothing itself.
 */
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public class RebootRequiredViewModel : DialogScreen<ErrorAction>, IRebootRequiredViewModel
    {
        public RebootRequiredViewModel() : base(ErrorAction.None)
        {
        }

        public DelegateCommand Close => new DelegateCommand(() => Deactivate(ErrorAction.None));
        
        public DelegateCommand Reboot => new DelegateCommand(() => Deactivate(ErrorAction.Reboot));
    }
}
