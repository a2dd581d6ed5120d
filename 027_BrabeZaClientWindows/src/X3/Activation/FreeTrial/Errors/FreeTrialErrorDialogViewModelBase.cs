/*
 * Shared base for the free-trial error dialog view models, holding the ServiceStateChangeReason
 * behind the error and a text form of it. Setting Reason refreshes ReasonText from the enum
 * description only in debug builds, and HasReason follows the same debug flag. Outside debug, the
 * text stays at the Unknown description set in the constructor.
 */
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Utils;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors
{
    public class FreeTrialErrorDialogViewModelBase : GenericDialogViewModelBase, IFreeTrialErrorDialogViewModelBase
    {
        private ServiceStateChangeReason _reason;
        private string _reasonText;
        private IBuildConfigurationHelper _buildConfigurationHelper;

        public FreeTrialErrorDialogViewModelBase(IPreferencesService prefs, IBuildConfigurationHelper buildConfigurationHelper) : base(prefs)
        {
            _buildConfigurationHelper = buildConfigurationHelper;
            ReasonText = ServiceStateChangeReason.Unknown.GetEnumDescription();
        }

        public ServiceStateChangeReason Reason
        {
            get => _reason;
            set
            {
                // When SetProperty returns false, the early return skips recomputing the
                // description for a repeated value.
                if (!this.SetProperty(ref _reason, value))
                {
                    return;
                }

                if (_buildConfigurationHelper.IsDebug)
                {
                    ReasonText = _reason.GetEnumDescription();
                }
            }
        }

        public bool HasReason => _buildConfigurationHelper.IsDebug;

        public string ReasonText
        {
            get => _reasonText;
            private set => this.SetProperty(ref _reasonText, value);
        }
    }
}
