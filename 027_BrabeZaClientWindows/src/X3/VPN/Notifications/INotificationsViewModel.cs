/*
 * Declares the notifications area as a Caliburn.Micro screen whose only added member is the screen
 * it currently shows.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Proteus.Adapter.Services.Updates;
using BrabeZa.Client.Windows.Managers.PasswordManager;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Updater;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.VPN.Notifications.PasswordManager;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Web;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    /// <summary>
    /// The members of NotificationsViewModel, as its callers use them.
    /// </summary>
    public interface INotificationsViewModel : IScreen
    {
        /// <summary>
        /// Read-only to callers. The partial class's selectors return an IScreen banner, or null
        /// when it does not apply. The browser-extension banner needs status Connected and the
        /// banner not closed. The new-version banner needs an available update, or an auto-update
        /// with the AutoUpdate feature on.
        /// </summary>
        IScreen ActiveItem { get; }
    }
}
