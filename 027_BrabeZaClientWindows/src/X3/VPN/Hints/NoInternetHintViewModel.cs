/*
 * Defines the no-internet hint screen, which carries only the application status that
 * ConnectionHintsViewModel sets on each hint evaluation.
 */
using System.Windows;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Proteus.Adapter;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    public interface INoInternetHintViewModel : IScreen
    {
        ApplicationStatus CurrentStatus { set; get; }
    }

    public class NoInternetHintViewModel : Screen, INoInternetHintViewModel
    {
        private ApplicationStatus _currentStatus;

        /// <summary>
        /// Assigned even while this screen is inactive, so the status is already current when it is
        /// activated.
        /// </summary>
        public ApplicationStatus CurrentStatus
        {
            set { this.SetProperty(ref _currentStatus, value); }
            get { return _currentStatus; }
        }
    }
}
