/*
 * Duplicate-license error screen driven by the state machine. Cancel runs the current state's
 * "Back" transition. LearnMore opens a page and then cancels, while NewSubscription only opens a
 * page and stays here.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine;
 
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3
{
    public class DuplicateLicenseErrorViewModel: Screen, IDuplicateLicenseErrorViewModel, IStateDriven
    {
        private readonly IUserWebBrowser _browser;

        /// <summary>
        /// Must be assigned before Cancel or LearnMore run, since both call GetTransition on it.
        /// </summary>
        public IState<ApplicationStatus, StatusParams> CurrentState { get; set; }

        public DuplicateLicenseErrorViewModel(IUserWebBrowser browser)
        {
            _browser = browser;
        }

        public void Cancel()
        {
            CurrentState.GetTransition("Back").Execute(null);
        }

        public void LearnMore()
        {
            _browser.OpenUrl(urls => urls.LearnMoreAboutDuplicateLicenses);
            Cancel();
        }

        public void NewSubscription()
        {
            _browser.OpenUrl(urls => urls.NewSubscription);
        }
    }
}
