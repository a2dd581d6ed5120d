/*
 * View model for the invalid email dialog. It inherits the reason properties from the shared
 * error-dialog base and passes its two services on.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.BuildConfig;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors
{
    public class InvalidEmailDialogViewModel : FreeTrialErrorDialogViewModelBase, IInvalidEmailDialogViewModel
    {
        public InvalidEmailDialogViewModel(IPreferencesService prefs, IBuildConfigurationHelper buildConfigurationHelper) : base(prefs, buildConfigurationHelper)
        {
        }
    }
}
