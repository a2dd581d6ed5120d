using System;
using System.Reactive.Linq;

namespace BrabeZa.Client.Proteus.Adapter.Services.Braze
{
    public partial class BrazeNotificationService
    {
        /// <summary>
        /// Follows the proxy's native notifications and in-app message, and the event listener's
        /// status (cards are fetched when it connects), on the dispatcher.
        /// </summary>
        private void Bind()
        {
            _brazeServiceProxy.NativeNotifications
                .ObserveOn(_syncContext.DispatcherScheduler)
                .Subscribe(OnNotificationsUpdate, ex => Log.Error("Native notifications failed", ex));

            _brazeServiceProxy.InAppMessage
                .ObserveOn(_syncContext.DispatcherScheduler)
                .Subscribe(CurrentInAppMessage.OnNext, ex => Log.Error("In-app message failed", ex));

            _jsonRpcEventsListener.Status
                .Subscribe(OnStatusChange, ex => Log.Error("Event listener status failed", ex));
        }
    }
}
