/*
 * Runs dedicated IP setup as a three-screen wizard, with location choice, then access code, then
 * summary, and one screen active at a time. Each screen advances by closing itself. The conductor
 * then calls DetermineNextItemToActivate, which picks the next screen from the one that closed and
 * passes on the selected location and then the access code. Closing the summary sets
 * IsSetupCompleted and closes the window. Leaving the locations screen with no selection closes it
 * with setup incomplete.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.AccessCode;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Locations;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Summary;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup
{
    public class SetupViewModel : Conductor<IScreen>.Collection.OneActive, ISetupViewModel
    {
        private ILocationsViewModel _locationsViewModel;
        private IAccessCodeViewModel _accessCodeViewModel;
        private ISummaryViewModel _summaryViewModel;

        public string WindowTitle { get; }

        /// <summary>
        /// Copied into the locations and access code screens on activation, so it must be set
        /// before this conductor activates.
        /// </summary>
        public string DipSubscriptionId { get; set; }
        public bool IsSetupCompleted { get; private set; }

        /// <summary>
        /// Back is offered only on the access code screen, and not while a code is being validated.
        /// </summary>
        public bool CanGoBack => ActiveItem is IAccessCodeViewModel codeViewModel && !codeViewModel.IsValidating;

        public SetupViewModel(ILocationsViewModel locationsViewModel, IAccessCodeViewModel accessCodeViewModel, ISummaryViewModel summaryViewModel)
        {
            WindowTitle = "BrabeZa";
            _locationsViewModel = locationsViewModel;
            _accessCodeViewModel = accessCodeViewModel;
            _summaryViewModel = summaryViewModel;

            // Re-raises CanGoBack when the access code screen's IsValidating changes, since the
            // value derives from it.
            _accessCodeViewModel.ObserveProperty(model => model.IsValidating).Subscribe(b => NotifyOfPropertyChange(()=> CanGoBack));
        }

        public void GoBack()
        {
            // From the locations screen, the target is that same screen. Any screen outside the
            // three throws.
            var nextScreen = ActiveItem switch
            {
                ILocationsViewModel _ => (IScreen)_locationsViewModel,
                IAccessCodeViewModel _ => _locationsViewModel,
                ISummaryViewModel _ => _accessCodeViewModel,
                _ => throw new Exception($"Unexpected screen {ActiveItem.GetType()}")
            };

            this.ActivateItem(nextScreen);
        }

        protected override void OnActivationProcessed(IScreen item, bool success)
        {
            base.OnActivationProcessed(item, success);

            NotifyOfPropertyChange(() => CanGoBack);
        }

        protected override IScreen DetermineNextItemToActivate(System.Collections.Generic.IList<IScreen> list, int lastIndex)
        {
            // lastIndex is the position of the screen that closed. A value of -1 means there is
            // none, so nothing is activated.
            if (lastIndex == -1)
                return null;

            var lastScreen = Items[lastIndex];

            return lastScreen switch
            {
                ILocationsViewModel _ => ActivateAccessCodeViewModel(),
                IAccessCodeViewModel _ => ActivateSummaryViewModel(),
                ISummaryViewModel _ => CompleteSetup(),
                _ => throw new Exception($"Unexpected screen {lastScreen.GetType()}"),
            };
        }

        private IScreen ActivateAccessCodeViewModel()
        {
            if (_locationsViewModel.SelectedLocation != null)
            {
                _accessCodeViewModel.SelectedLocation = _locationsViewModel.SelectedLocation;
                return _accessCodeViewModel;
            }
            
            // No location was chosen, as after closing the locations error dialog, so the whole
            // setup closes incomplete.
            this.TryClose();
            return null;
        }

        private IScreen ActivateSummaryViewModel()
        {
            _summaryViewModel.AccessCode = _accessCodeViewModel.AccessCode;
            return _summaryViewModel;
        }

        private IScreen CompleteSetup()
        {
            IsSetupCompleted = true;
            this.TryClose();
            return null;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);

            IsSetupCompleted = false;

            _locationsViewModel.DipSubscriptionId = DipSubscriptionId;
            _accessCodeViewModel.DipSubscriptionId = DipSubscriptionId;

            Items.AddRange(new IScreen[] { _locationsViewModel, _accessCodeViewModel, _summaryViewModel });
            this.ActivateItem(Items.First());
        }
    }
}
