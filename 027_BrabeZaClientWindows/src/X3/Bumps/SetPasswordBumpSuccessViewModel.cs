/*
 * View model for the set-password success dialog; it adds no behaviour and only passes the
 * preferences service to GenericDialogViewModelBase.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;


namespace BrabeZa.Client.Windows.X3.Bumps
{
    public class SetPasswordBumpSuccessViewModel : GenericDialogViewModelBase, ISetPasswordBumpSuccessViewModel
    {
        public SetPasswordBumpSuccessViewModel(IPreferencesService prefs) : base(prefs)
        {
        }
    }
}
