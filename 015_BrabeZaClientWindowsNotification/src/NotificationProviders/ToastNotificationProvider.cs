/*
 * Shows UIMessage values as Windows toasts and keeps each one under an identifier so it can be
 * closed later. Show builds the content through the toast notification factory, wraps its XML in a
 * ToastNotification and tags it with the message type name. It then attaches the optional
 * callbacks, stores the toast under a new GUID and passes it to the toast manager. Toasts found in
 * history enter the same map through AddDiscoveredNotification. Close uses the identifier's text
 * to decide between removing and hiding a toast.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.Notifications;
using BrabeZa.Client.Windows.Notification.App.ToastUWPSupport;
using global::Windows.UI.Notifications;

namespace BrabeZa.Client.Windows.Notification.App.NotificationProviders
{
    /// <summary>
    /// Toast notifications provider class
    /// </summary>
    public class ToastNotificationProvider : IToastNotificationProvider
    {
        private static readonly ILog Log = LogManager.GetLogger<ToastNotificationProvider>();

        /// <summary>
        /// Static, so all instances share it; only Close takes it.
        /// </summary>
        private static readonly object _locker = new object();

        /// <summary>
        /// Holds both toasts shown here and toasts added by discovery.
        /// </summary>
        private readonly ConcurrentDictionary<string, ToastNotification> _toastNotifications =
            new ConcurrentDictionary<string, ToastNotification>();

        /// <summary>
        /// Holder object for given toast notifications
        /// </summary>
        public ConcurrentDictionary<string, ToastNotification> ToastNotifications => _toastNotifications;

        private readonly IToastManager _toastManager;
        private readonly IToastNotificationFactory _toastNotificationFactory;

        public ToastNotificationProvider(IToastManager toastManager, IToastNotificationFactory toastNotificationFactory)
        {
            _toastManager = toastManager;
            _toastNotificationFactory = toastNotificationFactory;
        }

        public string Show(IMessage message)
        {
            return Show(message, null, null);
        }

        public string Show(IMessage message,
            Action<ToastDismissedEventArgs> OnDismissed,
            Action<ToastFailedEventArgs> OnFailed,
            CancellationToken cancelToken = default(CancellationToken))
        {
            if (message == null)
                return string.Empty;

            if (!(message is UIMessage uiMessage))
            {
                Log.Error("Expected message type is UIMessage");
                return string.Empty;
            }

            Log.Info("Showing Toast notification...");

            // Returned to the caller as the only handle that Close accepts for this toast.
            var identifier = Guid.NewGuid().ToString();

            var contentBuilder = _toastNotificationFactory.CreateToastNotificationBuilder(uiMessage);
            // The toast is not mirrored to other devices, expires 365 days after being shown, and
            // is grouped under "BrabeZa".
            var toastNotification = new ToastNotification(contentBuilder.GetXml())
            {
                NotificationMirroring = NotificationMirroring.Disabled,
                ExpirationTime = DateTime.Now.AddDays(365),
                Group = "BrabeZa"
            };

            // The tag lets ToastDiscoverer later map a history toast back to its executer. If
            // setting it fails, the error is logged and the toast is still shown without a tag.
            SetTag(toastNotification, uiMessage.GetType().Name);

            // Handlers are attached only when a callback is given.
            if (OnDismissed != null)
                toastNotification.Dismissed += (s, e) => OnDismissed?.Invoke(e);

            if (OnFailed != null)
                toastNotification.Failed += (s, e) => OnFailed?.Invoke(e);

            // Stored before the toast is shown.
            _toastNotifications.TryAdd(identifier, toastNotification);

            _toastManager.Show(toastNotification);

            // With a token, the toast is hidden when the token is cancelled or after 10 seconds,
            // whichever comes first. If the token is cancelled at 3 seconds, the registration
            // hides the toast and the delayed continuation, tied to the same token, does not run.
            // The entry stays in the map either way.
            if (cancelToken != CancellationToken.None)
            {
                cancelToken.Register(() => { _toastManager.Hide(toastNotification); });

                Task.Delay(TimeSpan.FromSeconds(10), cancelToken)
                    .ContinueWith(_ => { _toastManager.Hide(toastNotification); }, cancelToken);
            }

            return identifier;
        }

        public void Close(string identifier)
        {
            lock (_locker)
            {
                if (_toastNotifications.ContainsKey(identifier))
                {
                    var toast = _toastNotifications[identifier]; 
                    // A null entry is left in place and nothing is closed.
                    if (toast != null)
                    {
                        // Only identifiers made by ToastDiscoverer contain "discovered"; those
                        // toasts are removed from history, while toasts shown here are hidden.
                        if(identifier.Contains("discovered"))
                            _toastManager.Remove(toast);
                        else
                            _toastManager.Hide(toast);
                        _toastNotifications.TryRemove(identifier, out ToastNotification notification);
                        toast = null;
                    }
                }
            }
        }

        public void AddDiscoveredNotification(string identifier, ToastNotification toastNotification)
        {
            _toastNotifications.TryAdd(identifier, toastNotification);
        }

        public void Dispose()
        {
            Log.Info("Disposing toast notification objects.");
            // Entries are set to null and then cleared; the toasts themselves are not hidden or
            // removed through the manager.
            foreach (string key in _toastNotifications.Keys)
            {
                _toastNotifications[key] = null;
            }

            _toastNotifications.Clear();
        }

        private void SetTag(ToastNotification toastNotification, String tagValue)
        {
            try
            {
                // If assigning Tag throws, the exception is caught and logged, and the toast
                // continues without a tag.
                toastNotification.Tag = tagValue;
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Tag property cannot be set with value of {0} , error is : {1}", tagValue, ex.ToString());
            }
            
        }
    }
}
