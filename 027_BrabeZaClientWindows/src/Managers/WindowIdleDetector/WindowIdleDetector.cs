/*
 * Tracks whether the application's windows are in use, through focus or mouse hover, by reporting
 * to an app window service. RegisterWindow attaches four handlers to a window. Activation and
 * mouse enter each ask the service for a used-state handle, and deactivation and mouse leave
 * release the stored handle. Each window's handlers and handles live in a RegisteredWindowItem in
 * a concurrent dictionary keyed by the window. DeRegisterWindow uses that item to detach the same
 * handlers and release any handles still stored, and Dispose deregisters every window in a
 * snapshot.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BrabeZa.Client.Proteus.Adapter.Services.AppWindow;
using BrabeZa.Client.Windows.Framework.Windows;

namespace BrabeZa.Client.Windows.Managers.WindowIdleDetector
{
    //Used for keeping track of the window activate/deactivate and mouse enter/leave handlers
    //so that it can be used to deregister and prevent handler leaks when the window is disposed
    internal class RegisteredWindowItem
    {
        /// <summary>
        /// Each activation overwrites this value, and deactivation does not clear it.
        /// </summary>
        public string? WindowActiveHandle { get; set; }
        public string? MouseEnterHandle { get; set; }
        /// <summary>
        /// The handler delegates are stored so that DeRegisterWindow can remove these same
        /// instances, since a newly built lambda would not match them.
        /// </summary>
        public EventHandler ActivateWindowHandler { get; set; }
        public EventHandler DeactivateWindowHandler { get; set; }
        public MouseEventHandler MouseEnterHandler { get; set; }
        public MouseEventHandler MouseLeaveHandler { get; set; }
    }

    public class WindowIdleDetector : IWindowIdleDetector, IDisposable
    {
        private readonly ConcurrentDictionary<IActiveWindow, RegisteredWindowItem> _registeredWindowItems;
        private readonly IAppWindowService _appWindowService;

        public WindowIdleDetector(IAppWindowService appWindowService)
        {
            _appWindowService = appWindowService;
            _registeredWindowItems = new ConcurrentDictionary<IActiveWindow, RegisteredWindowItem>();
        }

        public void RegisterWindow(IActiveWindow windowToRegister)
        {
            var windowActivationItem = new RegisteredWindowItem();
            // A second registration of the same window fails TryAdd and attaches nothing, so the
            // handlers are not doubled.
            if (_registeredWindowItems.TryAdd(windowToRegister, windowActivationItem))
            {
                // The handlers capture this window's own item, so the handles they store stay
                // separate per window.
                windowActivationItem.ActivateWindowHandler = (_, _) =>
                {
                    windowActivationItem.WindowActiveHandle =
                        _appWindowService.SetAppWindowToUsedState(HandleType.Window);
                };
                windowActivationItem.DeactivateWindowHandler = (_, _) =>
                {
                    // The null-forgiving operator assumes an activation has already stored a
                    // handle.
                    _appWindowService.ReleaseAppWindowFromUsedState(windowActivationItem.WindowActiveHandle!,
                        HandleType.Window);
                };
                windowActivationItem.MouseEnterHandler = (_, _) =>
                {
                    windowActivationItem.MouseEnterHandle =
                        _appWindowService.SetAppWindowToUsedState(HandleType.Mouse);
                };
                windowActivationItem.MouseLeaveHandler = (_, _) =>
                {
                    _appWindowService.ReleaseAppWindowFromUsedState(windowActivationItem.MouseEnterHandle!,
                        HandleType.Mouse);
                };

                windowToRegister.Activated += windowActivationItem.ActivateWindowHandler;
                windowToRegister.Deactivated += windowActivationItem.DeactivateWindowHandler;
                windowToRegister.MouseEnter += windowActivationItem.MouseEnterHandler;
                windowToRegister.MouseLeave += windowActivationItem.MouseLeaveHandler;
            }
        }

        public void DeRegisterWindow(IActiveWindow windowToDeRegister)
        {
            // Windows that were never registered, or were already deregistered, are ignored, and
            // the service is not called.
            if (!_registeredWindowItems.TryGetValue(windowToDeRegister, out var windowActivationItem))
            {
                return;
            }

            windowToDeRegister.Activated -= windowActivationItem.ActivateWindowHandler;
            windowToDeRegister.Deactivated -= windowActivationItem.DeactivateWindowHandler;
            windowToDeRegister.MouseEnter -= windowActivationItem.MouseEnterHandler;
            windowToDeRegister.MouseLeave -= windowActivationItem.MouseLeaveHandler;

            // Handles that are still stored are released here, for example when a window is
            // deregistered while it is active or hovered.
            if (!string.IsNullOrEmpty(windowActivationItem.WindowActiveHandle))
            {
                _appWindowService.ReleaseAppWindowFromUsedState(windowActivationItem.WindowActiveHandle!,
                    HandleType.Window);
            }

            if (!string.IsNullOrEmpty(windowActivationItem.MouseEnterHandle))
            {
                _appWindowService.ReleaseAppWindowFromUsedState(windowActivationItem.MouseEnterHandle!,
                    HandleType.Mouse);
            }

            // The entry is removed last, after the handlers and handles have been dealt with.
            _registeredWindowItems.TryRemove(windowToDeRegister, out _);
        }

        public void Dispose()
        {
            //Clear all registered windows item to make sure everything is released
            KeyValuePair<IActiveWindow, RegisteredWindowItem>[] KeyValuePair;
            lock (_registeredWindowItems)
            {
                // The array is a snapshot, so DeRegisterWindow can remove entries from the
                // dictionary while the loop walks the copy.
                KeyValuePair = _registeredWindowItems.ToArray();
            }

            foreach (var item in KeyValuePair)
            {
                DeRegisterWindow(item.Key);
            }
        }
    }
}
