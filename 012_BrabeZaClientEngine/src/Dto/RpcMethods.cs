/*
 * Declares the RPC method table and the argument and reply contracts it refers to. RpcMethods
 * holds one static descriptor per call, each pairing the method name string with its argument and
 * reply types, so callers pick a field instead of repeating the name and types. Every argument
 * type here derives from Args and so carries access_token. Methods declared with plain Args send
 * nothing else, and methods declared with Reply get back only an error_message. The fields are
 * independent static initializers with no ordering between them.
 */
namespace BrabeZa.Client.Engine.Dto
{
    public static class RpcMethods
    {
        //common
        public static readonly RpcMethod<StatusArgs, StatusReply> GetStatus = new RpcMethod<StatusArgs, StatusReply>("GetStatus");
        /// <summary>
        /// Each string is the method name and is kept separately from the C# field name, so
        /// renaming a field leaves the name that is sent unchanged.
        /// </summary>
        public static readonly RpcMethod<Args, StopReply> Stop = new RpcMethod<Args, StopReply>("Stop");

        // pre-connection
        public static readonly RpcMethod<ConnectArgs, ConnectReply> Connect = new RpcMethod<ConnectArgs, ConnectReply>("Connect");
        /// <summary>
        /// Disconnect, like the other Args-to-Reply entries, sends only the access token and gets
        /// back only an error message.
        /// </summary>
        public static readonly RpcMethod<Args, Reply> Disconnect = new RpcMethod<Args, Reply>("Disconnect");

        public static readonly RpcMethod<Args, ShowSubscriptionReply> ShowSubscription = new RpcMethod<Args, ShowSubscriptionReply>("ShowSubscription");

        public static readonly RpcMethod<ActivateArgs, ActivateReply> Activate =
            new RpcMethod<ActivateArgs, ActivateReply>("Activate");
   
        public static readonly RpcMethod<SubscribeEventsArgs, SubscribeEventsReply> SubscribeEvents = new RpcMethod<SubscribeEventsArgs, SubscribeEventsReply>("SubscribeEvents");
        public static readonly RpcMethod<UnsubscribeEventsArgs, UnsubscribeEventsReply> UnsubscribeEvents = new RpcMethod<UnsubscribeEventsArgs, UnsubscribeEventsReply>("UnsubscribeEvents");

        /// <summary>
        /// RunSpeedTest is declared with the generic Reply, so the call itself returns only an
        /// error message.
        /// </summary>
        public static readonly RpcMethod<RunSpeedTestArgs, Reply> RunSpeedTest = new RpcMethod<RunSpeedTestArgs, Reply>("RunSpeedTest");
        public static readonly RpcMethod<Args, Reply> StopSpeedTest = new RpcMethod<Args, Reply>("StopSpeedTest");
        public static readonly RpcMethod<Args, SpeedTestResultsReply> GetSpeedTestResults = new RpcMethod<Args, SpeedTestResultsReply>("GetSpeedTestResults");

        public static readonly RpcMethod<GetLogsArgs, GetLogsReply> GetLogs = new RpcMethod<GetLogsArgs, GetLogsReply>("GetLogs");

        public static readonly RpcMethod<Args, GetMessagesReply> GetMessages = new RpcMethod<Args, GetMessagesReply>("GetMessages");

        public static readonly RpcMethod<FavoriteLocationArgs, FavoriteLocationReply> FavoriteLocation =
            new RpcMethod<FavoriteLocationArgs, FavoriteLocationReply>("FavoriteLocation");

        public static readonly RpcMethod<GetLocationsArgs, GetLocationsReply> GetLocations = new RpcMethod<GetLocationsArgs, GetLocationsReply>("GetLocations");

        public static readonly RpcMethod<Args, Reply> Refresh = new RpcMethod<Args,Reply>("Refresh");

        /// <summary>
        /// GetEnginePreferences and SetEnginePreferences exchange the same Preferences type, so a
        /// value read with one can be edited and sent back with the other.
        /// </summary>
        public static readonly RpcMethod<Args, GetEnginePreferencesReply> GetEnginePreferences = new RpcMethod<Args, GetEnginePreferencesReply>("GetEnginePreferences");
        public static readonly RpcMethod<SetEnginePreferencesArgs, Reply> SetEnginePreferences = new RpcMethod<SetEnginePreferencesArgs, Reply>("SetEnginePreferences");
        /// <summary>
        /// SetPreference and GetPreference work on single key/value pairs, separate from the
        /// Preferences object above.
        /// </summary>
        public static readonly RpcMethod<SetPreferenceArgs, SetPreferenceReply> SetPreference = new RpcMethod<SetPreferenceArgs, SetPreferenceReply>("SetPreference");
        public static readonly RpcMethod<GetPreferenceArgs, GetPreferenceReply> GetPreference = new RpcMethod<GetPreferenceArgs, GetPreferenceReply>("GetPreference");

        /// <summary>
        /// Reset, RetryConnect and ResetState share the Args-to-Reply shape and differ only in the
        /// name string.
        /// </summary>
        public static readonly RpcMethod<Args, Reply> Reset = new RpcMethod<Args, Reply>("Reset");
        public static readonly RpcMethod<Args, Reply> RetryConnect = new RpcMethod<Args, Reply>("RetryConnect");
        public static readonly RpcMethod<Args, Reply> ResetState = new RpcMethod<Args, Reply>("ResetState");

        public static readonly RpcMethod<PostHelpArgs, Reply> PostHelpRequest = new RpcMethod<PostHelpArgs, Reply>("PostHelpRequest");
        public static readonly RpcMethod<GetConnectionHistoryArgs, GetConnectionHistoryReply> GetConnectionHistory = new RpcMethod<GetConnectionHistoryArgs, GetConnectionHistoryReply>("GetConnectionHistory");

        /// <summary>
        /// DisableSOLDAVEL and EnableSOLDAVEL have identical shapes and differ only in the name
        /// that is sent.
        /// </summary>
        public static readonly RpcMethod<Args, Reply> DisableSOLDAVEL = new RpcMethod<Args, Reply>("DisableSOLDAVEL");
        public static readonly RpcMethod<Args, Reply> EnableSOLDAVEL = new RpcMethod<Args, Reply>("EnableSOLDAVEL");

        /// <summary>
        /// SelectLocation sends SelectedLocationArgs but, unlike Connect, receives only the generic
        /// Reply.
        /// </summary>
        public static readonly RpcMethod<SelectedLocationArgs, Reply> SelectLocation = new RpcMethod<SelectedLocationArgs, Reply>("SelectLocation");

        public static readonly RpcMethod<Args, Reply> SendSetupDevicesEmail = new RpcMethod<Args, Reply>("SendSetupDevicesEmail");

        public static readonly RpcMethod<Args, Reply> SendSetPasswordEmail = new RpcMethod<Args, Reply>("SendSetPasswordEmail");

        public static readonly RpcMethod<SendWebSignInRequestArgs, SendWebSignInRequestReply> SendWebSignInRequest =
            new RpcMethod<SendWebSignInRequestArgs, SendWebSignInRequestReply>("SendWebSignInRequest");
    }

    /// <summary>
    /// Inherits access_token from Args and adds the activation fields.
    /// </summary>
    public class ActivateArgs : Args
    {
        public ActivateArgs()
        {
        }

        /// <summary>
        /// These attributes omit Required, which defaults to Required.Default, so the properties
        /// behave like the others: optional and possibly null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("activation_code")]
        public string ActivationCode { get; set; }

        [Newtonsoft.Json.JsonProperty("email_address")]
        public string Email { get; set; }

        [Newtonsoft.Json.JsonProperty("oem")]
        public string OEM { get; set; }

        [Newtonsoft.Json.JsonProperty("web_sign_in_token")]
        public string WebSignInToken { get; set; }
    }

    public class ActivateReply
    {
        public ActivateReply()
        {
        }

        [Newtonsoft.Json.JsonProperty("error_message", Required = Newtonsoft.Json.Required.Default)]
        public string ErrorMessage { get; set; }
    }

    public class ActivationReply
    {
        public ActivationReply()
        {
        }

        [Newtonsoft.Json.JsonProperty("error_message", Required = Newtonsoft.Json.Required.Default)]
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Contains information common to all commands, such as user's access token.
    /// </summary>
    public class Args
    {
        /// <summary>
        /// One shared instance for calls that need no arguments. AccessToken is settable, so a
        /// value assigned to it is seen by every holder of Args.Empty.
        /// </summary>
        public static readonly Args Empty = new Args();

        public Args()
        {
        }

        /// <summary>
        /// Every args type inherits this, so any request can carry access_token; it is null, and
        /// serialized as null under default settings, until assigned.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("access_token", Required = Newtonsoft.Json.Required.Default)]
        public string AccessToken { get; set; }
    }

    public class ConnectArgs : Args
    {
        public ConnectArgs()
        {
            // Both flags are already false by default; setting them here makes the default
            // explicit, and they are sent as false unless changed.
            RecommendedOnly = false;
            ChangeConnectedLocation = false;
        }

        /// <summary>
        /// Id, Name and Country are separate optional strings, and this class neither requires nor
        /// checks any of them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Default)]
        public string Id { get; set; }

        [Newtonsoft.Json.JsonProperty("name", Required = Newtonsoft.Json.Required.Default)]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("country", Required = Newtonsoft.Json.Required.Default)]
        public string Country { get; set; }

        [Newtonsoft.Json.JsonProperty("protocol", Required = Newtonsoft.Json.Required.Default)]
        public string Protocol { get; set; }

        [Newtonsoft.Json.JsonProperty("recommended_only", Required = Newtonsoft.Json.Required.Default)]
        public bool RecommendedOnly { get; set; }

        /// <summary>
        /// IsDefault and IsAutoConnect get no constructor assignment and start false like any bool.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("is_default", Required = Newtonsoft.Json.Required.Default)]
        public bool IsDefault { get; set; }

        [Newtonsoft.Json.JsonProperty("change_connected_location", Required = Newtonsoft.Json.Required.Default)]
        public bool ChangeConnectedLocation { get; set; }

        [Newtonsoft.Json.JsonProperty("is_auto_connect", Required = Newtonsoft.Json.Required.Default)]
        public bool IsAutoConnect { get; set; }
    }

    public class ConnectReply
    {
        public ConnectReply()
        {
        }

        /// <summary>
        /// Error text from Connect, null when the key is absent.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("error_message", Required = Newtonsoft.Json.Required.Default)]
        public string ErrorMessage { get; set; }
    }
}
