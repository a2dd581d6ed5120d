using AustinHarris.JsonRpc;
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.EngineProxy
{
    /// <summary>
    /// Calls the client makes on the background engine. Every method takes at most one argument
    /// object and returns one reply object, so each request's parameters and each result travel as
    /// a single value. Changing a signature changes the contract that both the client and the
    /// engine depend on.
    /// </summary>
    public interface IJsonRpcEngineService
    {
        StatusReply GetStatus(StatusArgs args);

        StopReply Stop();

        ConnectReply Connect(ConnectArgs args);

        Reply Disconnect();

        ShowSubscriptionReply ShowSubscription();

        ActivateReply Activate(ActivateArgs args);

        SubscribeEventsReply SubscribeEvents(SubscribeEventsArgs args);

        UnsubscribeEventsReply UnsubscribeEvents(UnsubscribeEventsArgs args);

        Reply RunSpeedTest(RunSpeedTestArgs args);

        Reply StopSpeedTest();

        SpeedTestResultsReply GetSpeedTestResults();

        GetLogsReply GetLogs(GetLogsArgs args);

        GetMessagesReply GetMessages();

        FavoriteLocationReply FavoriteLocation(FavoriteLocationArgs args);

        GetLocationsReply GetLocations(GetLocationsArgs args);

        Reply Refresh();

        GetEnginePreferencesReply GetEnginePreferences();

        Reply SetEnginePreferences(SetEnginePreferencesArgs args);

        SetPreferenceReply SetPreference(SetPreferenceArgs args);

        GetPreferenceReply GetPreference(GetPreferenceArgs args);

        Reply Reset();

        Reply ResetState();

        Reply RetryConnect();

        Reply PostHelpRequest(PostHelpArgs args);

        GetConnectionHistoryReply GetConnectionHistory(GetConnectionHistoryArgs args);

        Reply DisableSOLDAVEL();

        Reply EnableSOLDAVEL();

        Reply SelectLocation(SelectedLocationDetailArgs args);

        Reply SendSetupDevicesEmail();

        Reply SendSetPasswordEmail();

        SendWebSignInRequestReply SendWebSignInRequest(SendWebSignInRequestArgs args);
    }
}
