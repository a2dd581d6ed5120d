using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// The Activated and Deactivated events of a screen as observables. Caliburn.Micro raises them
    /// through asynchronous handlers; each event is passed on as it is raised.
    /// </summary>
    public static class ScreenEventExtensions
    {
        public static IObservable<EventPattern<ActivationEventArgs>> ObserveActivated(this IActivate screen)
        {
            return Observable.FromEventPattern<AsyncEventHandler<ActivationEventArgs>, ActivationEventArgs>(
                h => (s, e) => { h(s, e); return Task.CompletedTask; },
                h => screen.Activated += h,
                h => screen.Activated -= h);
        }

        public static IObservable<EventPattern<DeactivationEventArgs>> ObserveDeactivated(this IDeactivate screen)
        {
            return Observable.FromEventPattern<AsyncEventHandler<DeactivationEventArgs>, DeactivationEventArgs>(
                h => (s, e) => { h(s, e); return Task.CompletedTask; },
                h => screen.Deactivated += h,
                h => screen.Deactivated -= h);
        }
    }
}
