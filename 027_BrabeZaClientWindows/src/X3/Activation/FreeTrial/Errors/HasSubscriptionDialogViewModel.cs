/*
 * View model for the has-subscription dialog. It takes all reason handling from the shared
 * error-dialog base and only hands it the services it needs.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.BuildConfig;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors
{
    public class HasSubscriptionDialogViewModel : FreeTrialErrorDialogViewModelBase, IHasSubscriptionDialogViewModel
    {
        public HasSubscriptionDialogViewModel(IPreferencesService prefs, IBuildConfigurationHelper buildConfigurationHelper) : base(prefs, buildConfigurationHelper)
        {
        }
    }
}
