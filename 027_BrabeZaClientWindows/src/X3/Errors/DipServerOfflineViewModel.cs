/*
 * Backs the server-offline error screen, which a state machine drives through the state assigned
 * to CurrentState. The user can open the error help page, or go back through the state's "Back"
 * transition. A location picked elsewhere, reported through the event aggregator, moves on through
 * the "Connect" transition.
 */
using Caliburn.Micro;

using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public class DipServerOfflineViewModel : Screen, IDipServerOfflineViewModel, IStateDriven<ApplicationStatus, StatusParams>, IHandle<LocationPickedEvent>
    {
        private readonly IUserWebBrowser _webBrowser;

        public IState<ApplicationStatus, StatusParams> CurrentState { get; set; }

        public DipServerOfflineViewModel()
        {
        }

        public DipServerOfflineViewModel(IUserWebBrowser webBrowser, IEventAggregator events)
        {
            _webBrowser = webBrowser;
            // Delivers LocationPickedEvent to HandleAsync, which connects to the picked location.
            events.Subscribe(this);
        }

        public void ContactSupport()
        {
            _webBrowser.OpenUrl(urls => urls.HelpError);
        }

        public void Ok()
        {
            CurrentState.GetTransition("Back").Execute();
        }

        public async System.Threading.Tasks.Task HandleAsync(LocationPickedEvent message, System.Threading.CancellationToken cancellationToken)
        {
            // Events reach this subscriber even when the screen is not showing, so they are
            // ignored unless the screen is active and the pick asks to connect.
            if (!IsActive || !message.MustConnect)
            {
                return;
            }
            
            CurrentState.GetTransition("Connect").Execute();
        }
    }
}
