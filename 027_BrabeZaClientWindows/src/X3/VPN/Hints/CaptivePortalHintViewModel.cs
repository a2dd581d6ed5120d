/*
 * Defines the captive-portal hint screen. Its only state is the application status, which
 * ConnectionHintsViewModel writes before it chooses which hint to activate.
 */
using System.Reactive.Linq;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using System.Windows.Media.Animation;
using BrabeZa.Client.Proteus.Adapter;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    public interface ICaptivePortalHintViewModel : IScreen
    {
        ApplicationStatus CurrentStatus { set; get; }
    }

    public class CaptivePortalHintViewModel : Screen, ICaptivePortalHintViewModel
    {
        private ApplicationStatus _currentStatus;

        /// <summary>
        /// ConnectionHintsViewModel assigns this on every hint evaluation, even when this hint is
        /// not the one it activates.
        /// </summary>
        public ApplicationStatus CurrentStatus
        {
            set { this.SetProperty(ref _currentStatus, value); }
            get { return _currentStatus; }
        }
    }
}
