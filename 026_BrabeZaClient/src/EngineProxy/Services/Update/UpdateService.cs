/*
 * Tracks the latest application version the engine reports. The version and URL arrive both inside
 * status replies and as LatestAppChanged events. The two streams are merged, nulls are dropped and
 * each item is parsed into a LatestApp. Consecutive equal results are suppressed, and the rest go
 * into a one-item replay subject exposed as LatestApp. A version that fails to parse becomes the
 * shared LatestApp.Invalid value rather than an error in the stream.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Logging;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils.Reactive;

namespace BrabeZa.Client.EngineProxy.Services.Update
{
    public class LatestApp
    {
        /// <summary>
        /// Sentinel with Version 0.0 and a null Url. Because == compares by value, ToString treats
        /// any instance with that version and a null URL as Invalid.
        /// </summary>
        public static readonly LatestApp Invalid = new LatestApp();

        protected LatestApp()
        {
            Version = new Version();
        }

        public LatestApp(Version version, Uri url)
        {
            Version = version ?? throw new ArgumentNullException(nameof(version));
            Url = url;
        }

        public Version Version { get; }
        public Uri Url { get; }

        public override string ToString() =>
            this == Invalid ? "Invalid" : BrabeZa.Common.Shared.Extensions.JsonExtensions.ToJson(this);

        /// <summary>
        /// Value equality on Version and Url, and it holds when either is null.
        /// DistinctUntilChanged uses this comparison through the default equality comparer.
        /// </summary>
        public override bool Equals(object obj)
        {
            LatestApp latestApp = obj as LatestApp;
            return (object)latestApp != null &&
                   EqualityComparer<Version>.Default.Equals(Version, latestApp.Version) &&
                   EqualityComparer<Uri>.Default.Equals(Url, latestApp.Url);
        }

        /// <summary>
        /// Combines the same two fields that Equals compares, so equal instances hash alike; a null
        /// Url contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 824134797;
            hashCode = hashCode * -1521134295 + EqualityComparer<Version>.Default.GetHashCode(Version);
            hashCode = hashCode * -1521134295 + EqualityComparer<Uri>.Default.GetHashCode(Url);
            return hashCode;
        }

        /// <summary>
        /// object.Equals handles null on either side before it calls the Equals override, so ==
        /// here is value equality and not reference equality.
        /// </summary>
        public static bool operator == (LatestApp obj1, LatestApp obj2) => object.Equals(obj1, obj2);
        public static bool operator != (LatestApp obj1, LatestApp obj2) => !object.Equals(obj1, obj2);
    }

    public class UpdateService : IUpdateService
    {
        private static readonly ILog Log = LogManager.GetLogger<UpdateService>();
        /// <summary>
        /// A buffer of one lets a late subscriber to LatestApp receive the most recent value at
        /// once.
        /// </summary>
        private readonly ReplaySubject<LatestApp> _latestApp = new ReplaySubject<LatestApp>(1);

        public UpdateService(IStatusService statusService, IJsonRpcEventsListener listener)
        {
            if (statusService == null)
                throw new ArgumentNullException(nameof(statusService));
            if (listener == null)
                throw new ArgumentNullException(nameof(listener));
            
            LatestApp = new ValueObservable<LatestApp>(_latestApp);
            
            // Repeated status replies with the same version and URL produce equal LatestApp
            // values, so only the first is logged and published.
            statusService.Status
                .Select(GetLatestAppDataFromStatus)
                .Merge(listener.ListenTo("LatestAppChanged").Select(x => x.LatestAppChangedData))
                .Where(x => x != null)
                .Select(ProcessLatestAppData)
                .DistinctUntilChanged()
                .Do(x => Log.Info($"Received new latest app data from engine: {x}"))
                .Subscribe(_latestApp);
        }

        public IValueObservable<LatestApp> LatestApp { get; }

        private LatestApp ProcessLatestAppData(LatestAppData data)
        {
            // Pre-release tags are removed before parsing, so "2.1.0beta" becomes "2.1.0" and
            // parses. A null Version becomes an empty string, which fails to parse and yields
            // Invalid.
            if (!Version.TryParse(data.Version?.Replace("beta", "").Replace("alpha", "") ?? string.Empty, out var version))
            {
                Log.Error($"Invalid latest app version: \"{data.Version}\", skipping");
                return Update.LatestApp.Invalid;
            }

            // A null or relative URL leaves url null, and the LatestApp is still built with the
            // valid version.
            if (!Uri.TryCreate(data.Url, UriKind.Absolute, out var url))
            {
                Log.Error($"Invalid latest app URL: \"{data.Url}\", using empty URL");
            }

            return new LatestApp(version, url);
        }

        /// <summary>
        /// A null reply or a missing Info returns null, which the constructor's Where filters out,
        /// so such replies publish nothing.
        /// </summary>
        private LatestAppData GetLatestAppDataFromStatus(StatusReply status)
        {
            var info = status?.Info;
            if (info == null)
            {
                Log.Error("Unexpected GetStatus reply from engine: missing Info");
            }
            
            return info == null ? null : new LatestAppData { Version = info.LatestVersion, Url = info.LatestVersionUrl };
        }
    }
}
