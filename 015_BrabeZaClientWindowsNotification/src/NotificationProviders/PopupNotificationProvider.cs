/*
 * Shows popup windows for PopupMessage values and tracks them by generated identifiers. Each Show
 * first closes every open popup, so at most one popup stays tracked. It then reloads language
 * resources if the effective language changed and asks the view manager for a view built from the
 * message. Only a BottomCornerAnimatedPopupWindow is tracked and shown. Close and Dispose remove
 * windows under a lock shared by all instances. The language comes from the side storage entry
 * "CurrentLanguage" when that is set, and otherwise from the language service default.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Threading;
using Common.Logging;
using BrabeZa.Client.Windows.Notification.App.Popups;
using BrabeZa.Client.Windows.Notification.App.PopupSupport;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Utils.Persistance;
using global::Windows.UI.Notifications;
using System.Windows;

namespace BrabeZa.Client.Windows.Notification.App.NotificationProviders
{
    /// <summary>
    /// Popup notifications provider class
    /// </summary>
    public class PopupNotificationProvider : IPopupNotificationProvider
    {
        private static readonly ILog Log = LogManager.GetLogger<PopupNotificationProvider>();
        private readonly IViewManager _viewManager;
        private readonly ILanguageResourceLoader _languageResourceLoader;

        private readonly ILanguageService _languageService; 
        /// <summary>
        /// Static, so every instance of the provider serializes Close and Dispose on the same
        /// object.
        /// </summary>
        private static object _locker = new object();

        private readonly ITypedStorage _sideStorage;

        /// <summary>
        /// The last language whose resources were loaded; it lets SetApplicationLanguage skip
        /// repeated loads.
        /// </summary>
        private string _currentLanguage;

        /// <summary>
        /// Maps the GUID string that Show returns to its window. Close needs that identifier to
        /// find the window.
        /// </summary>
        public ConcurrentDictionary<string, global::System.Windows.Window> PopupViews { get; } = new ConcurrentDictionary<string, global::System.Windows.Window>();

        public PopupNotificationProvider(IViewManager viewManager, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ILanguageResourceLoader languageResourceLoader)
        {
            _viewManager = viewManager;
            _languageService = languageService;
            _sideStorage = sideStorage; 
            _languageResourceLoader = languageResourceLoader;
        }

        public string Show(IMessage message)
        {
            return Show(message, null, null);
        }

        public string Show(IMessage message, Action<ToastDismissedEventArgs> OnDismissed, Action<ToastFailedEventArgs> OnFailed,
            CancellationToken cancelToken = default(CancellationToken))
        {
            // A null message and a non-popup message both give an empty identifier, which matches
            // no entry in PopupViews.
            if (message == null)
                return string.Empty;

            if (!(message is PopupMessage popupMessage))
            {
                Log.Error("Expected message type is PopupMessage");
                return string.Empty;
            }

            // Runs before the new view is created, so the previous popup is gone before the next
            // appears.
            CloseAll();

            // Runs before the view is created from the message.
            SetApplicationLanguage();

            Log.Info("Showing Popup...");
            var identifier = string.Empty;
            // The `as` cast yields null for any other view type. In that case nothing is tracked
            // or shown and the empty identifier is returned.
            var popupView = _viewManager.CreateViewFromViewModel(popupMessage) as BottomCornerAnimatedPopupWindow;
            if (popupView != null)
            {
                identifier = Guid.NewGuid().ToString();
                popupView.DataContext = popupMessage;
                PopupViews.TryAdd(identifier, popupView);
                _viewManager.ShowView(popupView);
            }

            return identifier;
        }

        public void Close(string identifier)
        {
            lock (_locker)
            {
                // An unknown or already closed identifier is ignored.
                if (PopupViews.Keys.Contains(identifier))
                {
                    _viewManager.Close(PopupViews[identifier]);
                    PopupViews.TryRemove(identifier, out Window window);
                }
            }
        }

        public void Dispose()
        {
            Log.Info("Disposing Popup objects.");

            try
            {
                lock (_locker)
                {
                    // ConcurrentDictionary.Keys returns a snapshot, so removing entries inside the
                    // loop does not disturb it.
                    foreach (var identifier in PopupViews.Keys)
                    {
                        _viewManager.Close(PopupViews[identifier]);
                        PopupViews.TryRemove(identifier, out Window window);
                        window = null;
                    }
                }
            }
            catch(Exception ex)
            {
                // A failure from closing one window ends the loop and is logged at info level; the
                // Clear below still drops any remaining entries.
                Log.Info("It is possible that, Popup has already disposed by user, error is : ", ex);
            }

            // Empties the map even when closing threw partway through.
            PopupViews.Clear();
        }

        private void SetApplicationLanguage()
        {
            var language = GetLanguage();

            // Example: the first call has no current language and loads "de". A later call that
            // still resolves "de" skips the load, and one that resolves "fr" reloads.
            if (string.IsNullOrWhiteSpace(_currentLanguage) || _currentLanguage != language)
            {
                _currentLanguage = language;
                _languageResourceLoader.LoadLanguageResource(language);
            }
        }

        private string GetLanguage()
        {
            // Starts from the service default, which a non-empty stored value replaces.
            var language = _languageService.DefaultLanguage.Name;
            var sidestorageLanguage = _sideStorage.Load<string>("CurrentLanguage");
            
            //if a language in sidestorage(exists) override the current language
            if (!string.IsNullOrEmpty(sidestorageLanguage))
            {
                language = sidestorageLanguage;
            }

            return language;
        }

        private void CloseAll()
        {
            Log.Info("Closing all opened popups...");
            // ToList copies the keys so that Close can remove entries while the loop runs.
            foreach (var identifier in PopupViews.Keys.ToList())
            {
                Close(identifier);
            }
        }
    }
}
