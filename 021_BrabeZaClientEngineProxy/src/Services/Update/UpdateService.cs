/*
 * Turns engine status replies and push events into two replayed streams: whether updates are
 * enabled with their appcast URL, and the latest published app version with its download URL. Each
 * stream merges data pulled from status with data pushed by named listener events, drops nulls and
 * converts raw DTOs into AppUpdate or LatestApp values. Each subject replays its latest value, so
 * a subscriber that arrives late still gets the current one. GetAppUpdate is a separate
 * synchronous path that reuses the same conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Logging;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils;
using BrabeZa.Utils.Reactive;

namespace BrabeZa.Client.EngineProxy.Services.Update
{
    /// <summary>
    /// Class to hold update configuration: appcast URL.
    /// When updates are disabled, use constant Disabled.
    /// </summary>
    public class AppUpdate
    {
        /// <summary>
        /// Only the static Disabled instance is built with this constructor, so Enabled is false
        /// only for Disabled.
        /// </summary>
        private AppUpdate()
        {
            Enabled = false;
        }

        public AppUpdate(Uri appcastUrl)
        {
            Enabled = true;
            // An enabled configuration always carries a non-null appcast URL, which ToString
            // relies on.
            AppcastUrl = appcastUrl ?? throw new ArgumentNullException(nameof(appcastUrl));
        }

        public bool Enabled { get; }
        public Uri AppcastUrl { get; }
        
        public static readonly AppUpdate Disabled = new AppUpdate();

        public override string ToString()
        {
            // Compares by reference, since AppUpdate does not override Equals.
            return ReferenceEquals(this, Disabled) ? "Disabled" : AppcastUrl.OriginalString;
        }
    }

    /// <summary>
    /// Class to hold the latest version and URL details (if any).
    /// </summary>
    public class LatestApp
    {
        public LatestApp(Version version, Uri url)
        {
            Version = version ?? throw new ArgumentNullException(nameof(version));
            Url = url;
        }

        /// <summary>
        /// Gives Invalid the version 0.0 and a null Url.
        /// </summary>
        protected LatestApp()
        {
            Version = new Version();
        }

        public Version Version { get; }
        public Uri Url { get; }

        public static readonly LatestApp Invalid = new LatestApp();

        public override string ToString()
        {
            // Uses the overridden equality, so any LatestApp with version 0.0 and a null Url also
            // prints "Invalid".
            return this == Invalid ? "Invalid" : this.ToJson();
        }

        /// <summary>
        /// Two values are equal when both Version and Url are equal; null Urls compare equal to
        /// each other.
        /// </summary>
        public override bool Equals(object obj)
        {
            var app = obj as LatestApp;
            return app != null &&
                   EqualityComparer<Version>.Default.Equals(Version, app.Version) &&
                   EqualityComparer<Uri>.Default.Equals(Url, app.Url);
        }

        public override int GetHashCode()
        {
            var hashCode = 824134797;
            hashCode = hashCode * -1521134295 + EqualityComparer<Version>.Default.GetHashCode(Version);
            hashCode = hashCode * -1521134295 + EqualityComparer<Uri>.Default.GetHashCode(Url);
            return hashCode;
        }

        public static bool operator ==(LatestApp obj1, LatestApp obj2)
        {
            // Goes through object.Equals, which handles null operands before calling the override.
            return Equals(obj1, obj2);
        }

        public static bool operator !=(LatestApp obj1, LatestApp obj2)
        {
            return !Equals(obj1, obj2);
        }
    }

    /// <summary>
    /// Class to process app update data from the engine into <see cref="AppUpdate"/> and <see cref="LatestApp"/>.
    /// </summary>
    public class UpdateService : IUpdateService
    {
        private static readonly ILog Log = LogManager.GetLogger<UpdateService>();

        private readonly IStatusService _statusService;
        private readonly IJsonRpcEventsListener _listener;
        /// <summary>
        /// A replay buffer of one keeps only the most recent value.
        /// </summary>
        private readonly ReplaySubject<AppUpdate> _appUpdate = new ReplaySubject<AppUpdate>(1);
        private readonly ReplaySubject<LatestApp> _latestApp = new ReplaySubject<LatestApp>(1);

        public UpdateService(IStatusService statusService, IJsonRpcEventsListener listener)
        {
            _statusService = statusService ?? throw new ArgumentNullException(nameof(statusService));
            _listener = listener ?? throw new ArgumentNullException(nameof(listener));

            AppUpdate = new ValueObservable<AppUpdate>(_appUpdate);
            LatestApp = new ValueObservable<LatestApp>(_latestApp);

            // Status-derived data and AppUpdateChanged events feed the same stream; a status with
            // no AppUpdate becomes null and is filtered out.
            _statusService.Status.Select(GetLatestAppUpdateDataFromStatus)
                .Merge(_listener.ListenTo("AppUpdateChanged").Select(x => x.AppUpdateChangedData))
                .Where(x => x != null)
                .Select(ProcessAppUpdateData)
                .Do(x => Log.Info($"Received new update data from engine: {x}"))
                .Subscribe(_appUpdate);

            // Unlike the update stream, repeated equal LatestApp values are suppressed here,
            // relying on the Equals override.
            _statusService.Status.Select(GetLatestAppDataFromStatus)
                .Merge(_listener.ListenTo("LatestAppChanged").Select(x => x.LatestAppChangedData))
                .Where(x => x != null)
                .Select(ProcessLatestAppData)
                .DistinctUntilChanged()
                .Do(x => Log.Info($"Received new latest app data from engine: {x}"))
                .Subscribe(_latestApp);
        }

        public IValueObservable<AppUpdate> AppUpdate { get; }
        public IValueObservable<LatestApp> LatestApp { get; }

        /// <summary>
        /// Fetch <see cref="AppUpdate"/> by calling Engine Status API.
        /// </summary>
        /// <exception cref="Exception">Throws if Engine output is corrupt/unexpected</exception>
        public AppUpdate GetAppUpdate()
        {
            var status = _statusService.GetStatus(true);
            // Unlike the streams, a missing AppUpdate here throws instead of being skipped.
            var appUpdateData = GetLatestAppUpdateDataFromStatus(status)
                                ?? throw new Exception("Unexpected GetStatus reply from engine: missing AppUpdate");
            return ProcessAppUpdateData(appUpdateData);
        }

        /// <summary>
        /// Process <see cref="AppUpdateData"/> received from GetStatus to <see cref="AppUpdate"/>.
        /// </summary>
        private AppUpdate ProcessAppUpdateData(AppUpdateData data)
        {
            // Update is disabled.
            if (!data.Enabled || string.IsNullOrEmpty(data.AppCastUrl))
                return Update.AppUpdate.Disabled;

            Uri appcast;
            try
            {
                // A relative or malformed string makes the Uri constructor throw, which leads to
                // the disabled fallback.
                appcast = new Uri(data.AppCastUrl);
            }
            catch
            {
                Log.Error($"Invalid appcast URL: \"{data.AppCastUrl}\", falling back to update disabled");
                return Update.AppUpdate.Disabled;
            }

            return new AppUpdate(appcast);
        }

        /// <summary>
        /// Process <see cref="LatestAppData"/> received from GetStatus to <see cref="LatestApp"/>.
        /// </summary>
        private LatestApp ProcessLatestAppData(LatestAppData data)
        {
            // Version.TryParse needs two to four numeric parts, so "1.2.3" parses but "1" yields
            // Invalid.
            if (!Version.TryParse(data.Version, out var parsedVersion))
            {
                Log.Error($"Invalid latest app version: \"{data.Version}\", skipping");
                return Update.LatestApp.Invalid;
            }

            if (!Uri.TryCreate(data.Url, UriKind.Absolute, out var uri))
            {
                Log.Error($"Invalid latest app URL: \"{data.Url}\", using empty URL");
            }
            // A bad URL does not reject the data: the version is kept and Url is null.
            return new LatestApp(parsedVersion, uri);
        }

        /// <summary>
        /// Process <see cref="StatusReply"/> received from Engine's GetStatus reply to <see cref="AppUpdateData"/>.
        /// </summary>
        private AppUpdateData GetLatestAppUpdateDataFromStatus(StatusReply status)
        {
            var updateData = status?.Info?.AppUpdate;

            if (updateData == null)
            {
                Log.Error("Unexpected GetStatus reply from engine: missing AppUpdate");
            }
            // Null is returned after logging; the streams drop it and GetAppUpdate throws on it.
            return updateData;
        }

        /// <summary>
        /// Process <see cref="StatusReply"/> received from Engine's GetStatus reply to <see cref="LatestAppData"/>.
        /// </summary>
        private LatestAppData GetLatestAppDataFromStatus(StatusReply status)
        {
            var info = status?.Info;

            if (info == null)
            {
                Log.Error("Unexpected GetStatus reply from engine: missing Info");
            }

            // Logging and returning are split across two checks; both test the same missing Info.
            if (info == null)
                return null;

            // return the version and version url
            return new LatestAppData
            {
                Version = info.LatestVersion,
                Url = info.LatestVersionUrl
            };
        }
    }
}
