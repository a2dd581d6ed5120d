/*
 * Shows one notification chosen by a command-line name. The first argument is lower-cased and
 * compared with a fixed set of names. Each match either takes the Message of an executer resolved
 * from App.Container or builds a stub message from container services, calls Init, and passes the
 * message to INotificationProvider.Show. The two OEM not-activated names go to
 * IPopupNotificationProvider instead, "crash" throws, and any other name does nothing.
 */
using System;
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.MessageStubs;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.PasswordManager;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Subscription;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Notification.App.Popups;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.Services;

public class SimulatorService
{
    /// <summary>
    /// Requires at least one argument, because args[0] is read unguarded and an empty array throws
    /// IndexOutOfRangeException. Only the first argument is used.
    /// </summary>
    public static void ExecuteArgs(string[] args)
    {
        var settingsService = Get<INotificationSettingsService>();
        // The toast provider is resolved once and shared by the toast branches; the popup branches
        // resolve their own provider.
        var notificationProvider = Get<INotificationProvider>();

        // Lower-casing makes names case-insensitive, so "Connected" and "CONNECTED" both take the
        // first branch.
        var lowerArg = args[0].ToLower();

        if (lowerArg == "connected")
        {
            // Executer branches call Init on the Message from one resolution and pass the Message
            // from a second resolution to Show. These are the same object only when the container
            // and the executer return the same instance.
            var message = Get<IStatusConnectedNotificationExecuter>().Message;
            message.Init();
            notificationProvider.Show(Get<IStatusConnectedNotificationExecuter>().Message);
        }
        else if (lowerArg == "connectingwithnetworklock")
        {
            // Stub messages are built directly. ITypedStorage is resolved by the named key
            // "PreferencesSideStorage" rather than plainly by type.
            var message = new ConnectingMessageWithNetworkLockStub(Get<ILocationsService>(), Get<IVpnService>(), Get<IAppContext>(),
                Get<IPreferencesService>(), Get<IClientUIService>(), Get<ILanguageService>(), Get<ITypedStorage>("PreferencesSideStorage"));
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "connectingwithoutnetworklock")
        {
            // Same seven dependencies as the network-lock variant; only the stub class differs.
            var message = new ConnectingMessageWithoutNetworkLockStub(Get<ILocationsService>(), Get<IVpnService>(), Get<IAppContext>(),
                Get<IPreferencesService>(), Get<IClientUIService>(), Get<ILanguageService>(), Get<ITypedStorage>("PreferencesSideStorage"));
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "reconnectingwithnetworklock")
        {
            // Reconnecting stubs repeat the connecting dependency set, with separate classes for
            // with and without network lock.
            var message = new ReconnectingMessageWithNetworkLockStub(Get<ILocationsService>(), Get<IVpnService>(), Get<IAppContext>(),
                Get<IPreferencesService>(), Get<IClientUIService>(), Get<ILanguageService>(), Get<ITypedStorage>("PreferencesSideStorage"));
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "reconnectingwithoutnetworklock")
        {
            var message = new ReconnectingMessageWithoutNetworkLockStub(Get<ILocationsService>(), Get<IVpnService>(), Get<IAppContext>(),
                Get<IPreferencesService>(), Get<IClientUIService>(), Get<ILanguageService>(), Get<ITypedStorage>("PreferencesSideStorage"));
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "connectionlimitreached")
        {
            var message = Get<IStatusConnectionLimitReachedNotificationExecuter>().Message;
            message.Init();
            notificationProvider.Show(Get<IStatusConnectionLimitReachedNotificationExecuter>().Message);
        }
        else if (lowerArg == "connectionerrorwithnetworklock")
        {
            // Connection-error stubs take IApplicationCoreService as an eighth dependency on top
            // of the connecting set.
            var message = new ConnectionErrorMessageWithNetworkLockStub(Get<ILocationsService>(), Get<IVpnService>(), Get<IAppContext>(),
                Get<IPreferencesService>(), Get<IClientUIService>(), Get<ILanguageService>(), Get<ITypedStorage>("PreferencesSideStorage"), Get<IApplicationCoreService>());
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "connectionerrorwithoutnetworklock")
        {
            var message = new ConnectionErrorMessageWithoutNetworkLockStub(Get<ILocationsService>(), Get<IVpnService>(), Get<IAppContext>(),
                Get<IPreferencesService>(), Get<IClientUIService>(), Get<ILanguageService>(), Get<ITypedStorage>("PreferencesSideStorage"), Get<IApplicationCoreService>());
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "disconnected")
        {
            var message = Get<IStatusDisconnectedNotificationExecuter>().Message;
            message.Init();
            notificationProvider.Show(Get<IStatusDisconnectedNotificationExecuter>().Message);
        }
        else if (lowerArg == "subscriptionexpiring")
        {
            // The subscription stub draws on browser, subscription, sync-context and settings
            // services instead of the VPN-related set.
            var message = new SubscriptionExpiringMessageStub(
                Get<Platform.Browsers.IUserWebBrowser>(),
                Get<EngineProxy.Services.ISubscriptionService>(),
                Get<Engine.ISyncContext>(),
                Get<ILanguageService>(),
                Get<ITypedStorage>("PreferencesSideStorage"),
                Get<ISettingsService>());
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "subscriptionexpired")
        {
            var message = Get<ISubscriptionExpiredNotificationsExecuter>().Message;
            message.Init();
            notificationProvider.Show(Get<ISubscriptionExpiredNotificationsExecuter>().Message);
        }
        else if (lowerArg == "freetrialhasntconnectedyet")
        {
            var message = Get<IFreeTrialHasntConnectedYetNotificationExecuter>().Message;
            message.Init();
            notificationProvider.Show(Get<IFreeTrialHasntConnectedYetNotificationExecuter>().Message);
        }
        else if (lowerArg == "freetrialonedayafterstarted")
        {
            // Each free-trial stub takes the same four services in the same order; the branches
            // differ only by class.
            var message = new FreeTrialOneDayAfterStartedMessageStub(
                Get<Platform.Browsers.IUserWebBrowser>(),
                Get<ISettingsService>(),
                Get<ILanguageService>(),
                Get<ITypedStorage>("PreferencesSideStorage"));
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "freetrialonedaybeforeexpire")
        {
            var message = new FreeTrialOneDayBeforeExpireMessageStub(
                Get<Platform.Browsers.IUserWebBrowser>(),
                Get<ISettingsService>(),
                Get<ILanguageService>(),
                Get<ITypedStorage>("PreferencesSideStorage"));
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "freetrialexpiredjustnow")
        {
            var message = new FreeTrialExpiredJustNowMessageStub(
                Get<Platform.Browsers.IUserWebBrowser>(),
                Get<ISettingsService>(),
                Get<ILanguageService>(),
                Get<ITypedStorage>("PreferencesSideStorage"));
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "freetrialtwodaysafterexpired")
        {
            var message = new FreeTrialTwoDaysAfterExpiredMessageStub(
                Get<Platform.Browsers.IUserWebBrowser>(),
                Get<ISettingsService>(),
                Get<ILanguageService>(),
                Get<ITypedStorage>("PreferencesSideStorage"));
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "freetrialsevendaysafterexpired")
        {
            var message = new FreeTrialSevenDaysAfterExpiredMessageStub(
                Get<Platform.Browsers.IUserWebBrowser>(),
                Get<ISettingsService>(),
                Get<ILanguageService>(),
                Get<ITypedStorage>("PreferencesSideStorage"));
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "freetrialfourteendaysafterexpired")
        {
            var message = new FreeTrialFourteenDaysAfterExpiredMessageStub(
                Get<Platform.Browsers.IUserWebBrowser>(),
                Get<ISettingsService>(),
                Get<ILanguageService>(),
                Get<ITypedStorage>("PreferencesSideStorage"));
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "oemnotactivatedprivacy")
        {
            // Popup view models skip Init and go through IPopupNotificationProvider. The
            // constructor already fixes Duration from the OEM manufacturer and keeps the provider
            // so the popup's actions can close it later.
            var popupMessage = new OemNotActivatedPrivacyPupupViewModel(Get<IPopupNotificationProvider>(), Get<IClientUIService>(), Get<ISettingsService>());
            Get<IPopupNotificationProvider>().Show(popupMessage);
        }
        else if (lowerArg == "oemnotactivatedaccesscontent")
        {
            // Same path as the privacy popup; only the view model class differs, and with it the
            // View type that ViewManager derives from its name.
            var popupMessage = new OemNotActivatedAccessContentPupupViewModel(Get<IPopupNotificationProvider>(), Get<IClientUIService>(), Get<ISettingsService>());
            Get<IPopupNotificationProvider>().Show(popupMessage);
        }
        else if (lowerArg == "oemunsecurenetwork")
        {
            // OEM network stubs use the client UI service instead of the VPN services; the secure
            // variant also takes INotificationSettingsService.
            var message = new OemUnsecureNetworkMessageStub(
                Get<IClientUIService>(),
                Get<ILanguageService>(),
                Get<ITypedStorage>("PreferencesSideStorage"),
                Get<ISettingsService>());
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "oemsecurenetwork")
        {
            var message = new OemSecureNetworkMessageStub(
                Get<IClientUIService>(),
                Get<ILanguageService>(),
                Get<ITypedStorage>("PreferencesSideStorage"),
                Get<ISettingsService>(), Get<INotificationSettingsService>());
            message.Init();
            notificationProvider.Show(message);
        }
        else if (lowerArg == "passwordmanager")
        {
            var message = Get<IPasswordManagerNotificationsExecuter>().Message;
            message.Init();
            notificationProvider.Show(Get<IPasswordManagerNotificationsExecuter>().Message);
        }
        else if (lowerArg == "crash")
        {
            // Throws a plain Exception that nothing here catches, so it reaches whatever called
            // ExecuteArgs.
            throw new Exception("TESTING: Crash");
        }
    }

    /// <summary>
    /// Passes the optional key through to App.Container.GetInstance and casts the result to T, so
    /// an instance of another type fails at the cast.
    /// </summary>
    private static T Get<T>(string? instanceKey = null)
    {
        return (T)App.Container.GetInstance(typeof(T), instanceKey);
    }

    /// <summary>
    /// Untyped form of Get for callers that hold only a Type; the result is returned without a
    /// cast.
    /// </summary>
    private static object Get(Type objectType, string? instanceKey = null)
    {
        return App.Container.GetInstance(objectType, instanceKey);
    }
}
