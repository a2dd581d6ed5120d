/*
 * View model for the free-trial rejected dialog. All its behaviour, including the debug-only
 * reason text, comes from the shared error-dialog base it passes its services to.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.BuildConfig;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors
{
    public class FreeTrialRejectedDialogViewModel : FreeTrialErrorDialogViewModelBase, IFreeTrialRejectedDialogViewModel
    {
        public FreeTrialRejectedDialogViewModel(IPreferencesService prefs, IBuildConfigurationHelper buildConfigurationHelper) : base(prefs, buildConfigurationHelper)
        {
        }
    }
}
