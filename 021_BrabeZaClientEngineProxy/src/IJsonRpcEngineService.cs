/*
 * Declares the operations a caller can run against the engine through this proxy. Almost all are
 * synchronous and return a reply type from the engine's Dto namespace. The two web sign-in calls
 * are the exception: they are awaited and return reply types from AppService.Grpc instead.
 */
using System.Threading.Tasks;
using BrabeZa.Client.Engine.Dto;
using Location = BrabeZa.Client.Engine.Services.Location;

namespace BrabeZa.Client.EngineProxy
{
    public interface IJsonRpcEngineService
    {
        StatusReply GetStatus();

        ConnectReply Connect(ConnectArgs args);

        ConnectReply RetryConnect();

        Reply Disconnect();

        ActivateReply Activate(ActivateArgs args);

        ActivateReply ActivateWithOemFreeTrial(ActivateArgs args);

        Reply RunSpeedTest(RunSpeedTestArgs args);

        Reply StopSpeedTest();

        GetLogsReply GetLogs();

        /// <summary>
        /// Unlike the other calls, this one returns void, so a caller gets no reply to inspect.
        /// </summary>
        void SendLogs();

        Reply FavoriteLocation(FavoriteLocationArgs args);

        GetLocationsReply GetLocations();

        GetEnginePreferencesReply GetEnginePreferences();

        Reply SetEnginePreferences(SetEnginePreferencesArgs args);

        Reply SetPreference(SetPreferenceArgs args);

        GetPreferenceReply GetPreference(GetPreferenceArgs args);

        Reply Reset();

        Reply ResetState();

        Reply ClearActivationError();

        Reply PostHelpRequest(PostHelpArgs args);

        Reply DisableSOLDAVEL();

        Reply EnableSOLDAVEL();

        Reply SelectLocation(Location location);

        Reply SendSetupDevicesEmail();

        Reply SendSetPasswordEmail();

        /// <summary>
        /// Callers must await this and SignInWithWebTokenAsync.
        /// </summary>
        Task<AppService.Grpc.SendWebSignInEmailReply> SendWebSignInRequestAsync(SendWebSignInRequestArgs args);

        Task<AppService.Grpc.SignInWithWebTokenReply> SignInWithWebTokenAsync(SignInWithWebTokenRequestArgs args);
    }
}
