/*
 * Maps each IJsonRpcEngineService operation onto one IRpcEngineClient.Invoke call, pairing an
 * RpcMethods name with the request object and the expected reply type; operations without input
 * send Args.Empty. None of the methods catch exceptions, so failures from Invoke reach callers
 * such as CustomPreferencesService and StatusService, which handle them. Construction also starts
 * loading an access token from disk, polling until a non-empty token is found or the attempts run
 * out, and hands the token to the client's AccessToken property.
 */
using System;
using System.IO;
using System.Reactive.Linq;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils;
using BrabeZa.Utils.Services;

namespace BrabeZa.Client.EngineProxy
{
    public class RpcEngineService : IJsonRpcEngineService
    {
        private readonly IRpcEngineClient _client;
        private readonly IDiskIOService _diskIOService;
        private readonly ISyncContext _syncContext;
        private static readonly ILog Log = LogManager.GetLogger<RpcEngineService>();

        public RpcEngineService(
            IRpcEngineClient client,
            IDiskIOService diskIOService,
            ISyncContext syncContext)
        {
            // Each dependency is required, and a null one throws before any token loading starts.
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _diskIOService = diskIOService ?? throw new ArgumentNullException(nameof(diskIOService));
            _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));

            // Runs last so that every field it reads is already assigned; the first disk read
            // happens synchronously here, because the StartWith argument is evaluated while the
            // pipeline is built.
            LoadAccessToken();
        }

        public StatusReply GetStatus(StatusArgs args)
        {
            // StatusService calls this with RecentConnections set to false.
            return _client.Invoke<StatusArgs, StatusReply>(
                RpcMethods.GetStatus, 
                args);
        }

        public StopReply Stop()
        {
            return _client.Invoke<Args, StopReply>(
                RpcMethods.Stop, 
                Args.Empty);
        }

        public ConnectReply Connect(ConnectArgs args)
        {
            return _client.Invoke<ConnectArgs, ConnectReply>(
                RpcMethods.Connect,
                args);
        }

        public Reply Disconnect()
        {
            return _client.Invoke<Args, Reply>(
                RpcMethods.Disconnect, 
                Args.Empty);
        }

        public ShowSubscriptionReply ShowSubscription()
        {
            return _client.Invoke<Args, ShowSubscriptionReply>(
                RpcMethods.ShowSubscription, 
                Args.Empty);
        }

        public ActivateReply Activate(ActivateArgs args)
        {
            return _client.Invoke<ActivateArgs, ActivateReply>(
                RpcMethods.Activate, 
                args);
        }

        public SubscribeEventsReply SubscribeEvents(SubscribeEventsArgs args)
        {
            return _client.Invoke<SubscribeEventsArgs, SubscribeEventsReply>(
                RpcMethods.SubscribeEvents,
                args);
        }

        public UnsubscribeEventsReply UnsubscribeEvents(UnsubscribeEventsArgs args)
        {
            return _client.Invoke<UnsubscribeEventsArgs, UnsubscribeEventsReply>(
                RpcMethods.UnsubscribeEvents,
                args);
        }

        public Reply RunSpeedTest(RunSpeedTestArgs args)
        {
            return _client.Invoke<RunSpeedTestArgs, Reply>(
                RpcMethods.RunSpeedTest,
                args);
        }

        public Reply StopSpeedTest()
        {
            return _client.Invoke<Args, Reply>(
                RpcMethods.StopSpeedTest,
                Args.Empty);
        }

        public SpeedTestResultsReply GetSpeedTestResults()
        {
            return _client.Invoke<Args, SpeedTestResultsReply>(
                RpcMethods.GetSpeedTestResults,
                Args.Empty);
        }

        public GetLogsReply GetLogs(GetLogsArgs args)
        {
            return _client.Invoke<GetLogsArgs, GetLogsReply>(
                RpcMethods.GetLogs, 
                args);
        }

        public GetMessagesReply GetMessages()
        {
            return _client.Invoke<Args, GetMessagesReply>(
                RpcMethods.GetMessages, 
                Args.Empty);
        }

        public FavoriteLocationReply FavoriteLocation(FavoriteLocationArgs args)
        {
            return _client.Invoke<FavoriteLocationArgs, FavoriteLocationReply>(
                RpcMethods.FavoriteLocation,
                args);
        }

        public GetLocationsReply GetLocations(GetLocationsArgs args)
        {
            return _client.Invoke<GetLocationsArgs, GetLocationsReply>(
                RpcMethods.GetLocations,
                args);
        }

        public Reply Refresh()
        {
            return _client.Invoke<Args, Reply>(RpcMethods.Refresh, Args.Empty);
        }

        public GetEnginePreferencesReply GetEnginePreferences()
        {
            return _client.Invoke<Args, GetEnginePreferencesReply>(
                RpcMethods.GetEnginePreferences, 
                Args.Empty);
        }

        public Reply SetEnginePreferences(SetEnginePreferencesArgs args)
        {
            return _client.Invoke<SetEnginePreferencesArgs, Reply>(
                RpcMethods.SetEnginePreferences, 
                args);
        }

        /// <summary>
        /// CustomPreferencesService sends its value here with Type "string" and reads it back
        /// through GetPreference, Base64-decoding the reply Value.
        /// </summary>
        public SetPreferenceReply SetPreference(SetPreferenceArgs args)
        {
            return _client.Invoke<SetPreferenceArgs, SetPreferenceReply>(
                RpcMethods.SetPreference,
                args);
        }

        /// <summary>
        /// CustomPreferencesService treats an XvEngineException from here whose inner
        /// JsonRpcException data reads "key not found" as a missing key rather than an error.
        /// </summary>
        public GetPreferenceReply GetPreference(GetPreferenceArgs args)
        {
            return _client.Invoke<GetPreferenceArgs, GetPreferenceReply>(
                RpcMethods.GetPreference,
                args);
        }

        public Reply Reset()
        {
            return _client.Invoke<Args, Reply>(
                RpcMethods.Reset, 
                Args.Empty);
        }

        public Reply RetryConnect()
        {
            return _client.Invoke<Args, Reply>(
                RpcMethods.RetryConnect,
                Args.Empty);
        }

        public Reply ResetState()
        {
            return _client.Invoke<Args, Reply>(
                RpcMethods.ResetState, 
                Args.Empty);
        }

        public Reply PostHelpRequest(PostHelpArgs args)
        {
            return _client.Invoke<PostHelpArgs, Reply>(
                RpcMethods.PostHelpRequest,
                args);
        }

        public GetConnectionHistoryReply GetConnectionHistory(GetConnectionHistoryArgs args)
        {
            return _client.Invoke<GetConnectionHistoryArgs, GetConnectionHistoryReply>(
                RpcMethods.GetConnectionHistory, 
                args);
        }

        public Reply DisableSOLDAVEL()
        {
            return _client.Invoke<Args, Reply>(
                RpcMethods.DisableSOLDAVEL, 
                Args.Empty);
        }

        public Reply EnableSOLDAVEL()
        {
            return _client.Invoke<Args, Reply>(
                RpcMethods.EnableSOLDAVEL, 
                Args.Empty);
        }

        /// <summary>
        /// The only method whose wire request differs from its parameter: the location details are
        /// wrapped in SelectedLocationArgs under SelectedLocation.
        /// </summary>
        public Reply SelectLocation(SelectedLocationDetailArgs args)
        {
            return _client.Invoke<SelectedLocationArgs, Reply>(
                RpcMethods.SelectLocation, 
                new SelectedLocationArgs { SelectedLocation  = args});
        }

        public Reply SendSetupDevicesEmail()
        {
            return _client.Invoke<Args, Reply>(
                RpcMethods.SendSetupDevicesEmail, 
                Args.Empty);
        }

        public Reply SendSetPasswordEmail()
        {
            return _client.Invoke<Args, Reply>(
                RpcMethods.SendSetPasswordEmail,
                Args.Empty);
        }

        public SendWebSignInRequestReply SendWebSignInRequest(SendWebSignInRequestArgs args)
        {
            return _client.Invoke<SendWebSignInRequestArgs, SendWebSignInRequestReply>(
                RpcMethods.SendWebSignInRequest,
                args);
        }

        private void LoadAccessToken()
        {
            // Attempt 0 comes from StartWith, and interval tick n becomes attempt n + 1, one every
            // 500 ms on the timer scheduler. TakeWhile stops at attempt 20, so at most 20 reads
            // happen, the last about 9.5 seconds after start.
            Observable.Interval(TimeSpan.FromMilliseconds(500), _syncContext.TimerScheduler)
                .Select(attempt => (accessToken: GetAccessToken(), attempt: attempt + 1))
                .StartWith((accessToken: GetAccessToken(), attempt: 0L))
                .TakeWhile(x => x.attempt < 20)
                .FirstOrEmpty(x => !string.IsNullOrEmpty(x.accessToken))
                .Subscribe(x => _client.AccessToken = x.accessToken);
        }

        /// <summary>
        /// Returns null instead of throwing on every failure path, so a missing, empty or
        /// unreadable file just lets the polling try again.
        /// </summary>
        private string GetAccessToken()
        {
            try
            {
                // Resolved again on each attempt, so a file written after startup is picked up by
                // a later poll.
                var diskLocation = new DiskLocation(DiskArea.ProcessData, "v4", "access_token");

                if (_diskIOService.IsFileExists(diskLocation))
                {
                    // Disposing the StreamReader also disposes the stream that ReadFile returns.
                    using (var reader = new StreamReader(_diskIOService.ReadFile(diskLocation)))
                    {
                        var fileText = reader.ReadToEnd();
                        // Keeps at most the first 32 characters: a 40-character file yields its
                        // first 32, a 10-character file all 10, and an empty file an empty string.
                        var accessToken = fileText.Substring(0, Math.Min(fileText.Length, 32));

                        if (!string.IsNullOrEmpty(accessToken))
                        {
                            return accessToken;
                        }
                        
                        // Reached only for an empty file, since any non-empty text gives a
                        // non-empty prefix.
                        Log.Error("The access token is not valid");
                    }
                }
                else
                {
                    Log.Error("The access token doesn't exist");
                }
            }
            catch (Exception e)
            {
                // Exceptions from the disk service or the reader are logged with the exception and
                // turned into a null result for this attempt.
                Log.Error("Error attempting to load access token", e);
            }

            // Shared exit for the missing-file, empty-file and exception paths.
            return null;
        }
    }
}
