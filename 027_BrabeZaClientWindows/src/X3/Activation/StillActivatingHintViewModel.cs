/*
 * Shows a hint once activation has run for twenty seconds. It watches the application context's
 * current state and enables itself only if the Activating status has held for that whole time.
 */
using System;
using System.Reactive.Linq;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public class StillActivatingHintViewModel : Screen, IStillActivatingHintViewModel
    {
        public StillActivatingHintViewModel(IAppContext context, ISyncContext syncContext)
        {
            context
                .HandlePropertyChange(x=> x.CurrentState, (IState<ApplicationStatus, IScreen> s) =>
                {
                    if (s != null && s.Status == ApplicationStatus.Activating) {
                        // The timer fires once after 20 seconds on the sync context's scheduler.
                        // TakeUntil cancels it as soon as the state becomes null or leaves
                        // Activating, so a short activation never shows the hint.
                        var timer = Observable.Timer(TimeSpan.FromSeconds(20), syncContext.DefaultScheduler)
                            .TakeUntil(
                                context.ObserveProperty(x => x.CurrentState)
                                    .FirstAsync(x => x?.Status != ApplicationStatus.Activating));

                        timer.Subscribe(_ =>
                        {
                            IsEnabled = true;
                        });
                    }
                    else
                    {
                        // Any state that is null or not Activating hides the hint at once.
                        IsEnabled = false;
                    }
                });
        }

        private bool _isEnabled;

        public bool IsEnabled { get { return _isEnabled; }
            set { this.SetProperty(ref _isEnabled, value); }
        }

        public void Hide()
        {
            IsEnabled = false;
        }
    }
}
