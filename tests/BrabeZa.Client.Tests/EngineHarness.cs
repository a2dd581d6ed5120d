/*
 * Builds a Caliburn.Micro container wired like the client's engine so that tests can resolve its
 * services and proxies and drive them against the App Service that the shared collection fixture
 * starts. Each harness builds its own container in its constructor, so singletons live for one
 * harness. PortStorage is static, so one storage object serves every harness. Get resolves from
 * the container, and WaitFor polls for the engine to catch up with the service. Dispose stops the
 * events listener.
 */
using System;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Tests;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy;
using BrabeZa.Client.EngineProxy.PreferencesProvider;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Proteus.Adapter.Services.Braze;
using BrabeZa.Client.Proteus.Adapter.Services.Features;
using BrabeZa.Client.Proteus.Adapter.Services.Parameters;
using BrabeZa.Client.Proteus.Adapter.Services.Updates;
using BrabeZa.Client.Proteus.Adapter.Transport;
using BrabeZa.Client.Proteus.Adapter.Transport.DataProxies;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils.Persistance;
using Caliburn.Micro;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace BrabeZa.Client.Tests
{
    /// <summary>
    /// The App Service as <see cref="AppServiceFixture"/> starts it (its data folder holds the TLS files, access token
    /// and port file the engine reads), shared by the engine's tests.
    /// </summary>
    [CollectionDefinition(Name)]
    public class AppServiceCollection : ICollectionFixture<AppServiceFixture>
    {
        /// <summary>
        /// xUnit joins test classes to this shared fixture by this exact string in their Collection
        /// attribute, so renaming it splits them from the fixture.
        /// </summary>
        public const string Name = "App Service";
    }

    /// <summary>
    /// The client engine objects registered as the WPF client's container registers them, against the App Service.
    /// </summary>
    internal sealed class EngineHarness : IDisposable
    {
        /// <summary>
        /// Points at the JSON file in ProgramData that holds the App Service's port configuration;
        /// PortStorage reads and writes through it.
        /// </summary>
        private static readonly DiskLocation PortFile = new DiskLocation(DiskArea.ProgramData, "Ports", "BrabeZa.AppService.port.json");

        public EngineHarness()
        {
            Container = CreateContainer();
        }

        public SimpleContainer Container { get; }

        /// <summary>
        /// Singleton registrations are created on first resolve and then cached, so repeated Get
        /// calls on one harness return the same object.
        /// </summary>
        public T Get<T>() => Container.GetInstance<T>();

        /// <summary>
        /// One storage object is shared by all harnesses; the Handler registration below hands out
        /// this instance instead of letting the container build one.
        /// </summary>
        public static ITypedStorage<AppServicePortConfiguration> PortStorage { get; } =
            new JsonFileStorage<AppServicePortConfiguration>(new DiskIOService(), PortFile);

        /// <summary>The engine registrations of the WPF client's ContainerInitializer (027).</summary>
        private static SimpleContainer CreateContainer()
        {
            var container = new SimpleContainer();
            // Timer, default and dispatcher schedulers all map to Scheduler.Default, so work meant
            // for a UI dispatcher runs on the thread pool.
            container.Instance<ISyncContext>(new TestSyncContext());
            // Returns each location key unchanged as its display name.
            container.Instance<ILocationLanguageService>(new LocationNames());
            container.Singleton<IEventAggregator, EventAggregator>();
            container.Singleton<ILocationsService, LocationsService>();
            container.Singleton<IPreferencesService, PreferencesService>();
            container.Singleton<ICustomPreferencesService, CustomPreferencesService>();
            container.Singleton<IInAppMessagesService, InAppMessagesService>();
            container.Singleton<IParameterService, ParameterService>();
            container.Singleton<ISubscriptionService, SubscriptionService>();
            container.Singleton<IVpnService, EngineProxy.Services.VpnService>();
            container.Singleton<ISupportService, SupportService>();
            container.Singleton<IApplicationCoreService, BelvinexEngineService>();
            container.Singleton<ILicensingService, LicensingService>();
            container.Singleton<IStatusService, StatusService>();
            container.Singleton<EngineProxy.Services.Update.IUpdateService, EngineProxy.Services.Update.UpdateService>();
            container.Singleton<IDiskIOService, DiskIOService>();
            // A Handler registration returns the static PortStorage on each resolve, rather than a
            // storage object the container builds itself.
            container.Handler<ITypedStorage<AppServicePortConfiguration>>(_ => PortStorage);
            container.Singleton<IAppServiceClientFactory, NetFrameworkAppServiceClientFactory>();
            // NullLoggerFactory discards all log output from the services and proxies.
            container.Instance<ILoggerFactory>(NullLoggerFactory.Instance);
            container.Singleton<IConverter, Converter>();
            container.Singleton<IStateProxy, StateProxy>();
            container.Singleton<ILocationProxy, LocationProxy>();
            container.Singleton<ISubscriptionProxy, SubscriptionProxy>();
            container.Singleton<ILatestAppProxy, LatestAppProxy>();
            container.Singleton<IPreferencesProxy, PreferencesProxy>();
            container.Singleton<IDialogActionProxy, DialogActionProxy>();
            container.Singleton<IInternetReachabilityProxy, InternetReachabilityProxy>();
            // The handler caches the first sink it creates in this captured local, so every later
            // resolve gets that same sink, much like a singleton built by a factory.
            IAppServiceEventSink eventSink = null;
            container.Handler<IAppServiceEventSink>(c => eventSink ?? (eventSink = new AppServiceEventSinkFactory().Create(
                (IAppServiceClientFactory)c.GetInstance(typeof(IAppServiceClientFactory), null),
                (ILoggerFactory)c.GetInstance(typeof(ILoggerFactory), null))));
            container.Singleton<IJsonRpcEngineService, EngineServiceProxy>();
            container.Singleton<IJsonRpcEventsListener, EventListenerProxy>();
            // FeatureProvider is a singleton under its concrete type, and both interface handlers
            // resolve that type, so IFeatureProvider and IClientFeatureProvider share one
            // instance.
            container.Singleton<FeatureProvider>();
            container.Handler<IFeatureProvider>(c => c.GetInstance(typeof(FeatureProvider), null));
            container.Handler<IClientFeatureProvider>(c => c.GetInstance(typeof(FeatureProvider), null));
            container.Singleton<IFeatureProxy, FeatureProxy>();
            container.Singleton<IAutoUpdateService, AutoUpdateService>();
            container.Singleton<IBrazeServiceProxy, BrazeServiceProxy>();
            container.Singleton<IDipStateProxy, DipStateProxy>();
            return container;
        }

        /// <summary>Waits until the condition holds (the engine follows the service asynchronously).</summary>
        public static void WaitFor(Func<bool> condition, string what, int seconds = 15)
        {
            // The condition is checked before any sleep, so a condition that is already true
            // returns at once; otherwise it is polled every 20 ms, roughly 750 checks for the
            // default 15 seconds, and a TimeoutException names what was awaited.
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                {
                    throw new TimeoutException("Timed out waiting for " + what);
                }

                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            // If the test never resolved the listener, Get constructs it here first and then stops
            // it.
            Get<IJsonRpcEventsListener>().Stop();
        }

        /// <summary>
        /// Uses the real clock and real delays, unlike a fixed test clock.
        /// </summary>
        private sealed class TestSyncContext : ISyncContext
        {
            public DateTime Now => DateTime.Now;
            public DateTime UtcNow => DateTime.UtcNow;
            public IScheduler TimerScheduler => Scheduler.Default;
            public IScheduler DefaultScheduler => Scheduler.Default;
            public IScheduler DispatcherScheduler => Scheduler.Default;
            public Task Delay(TimeSpan time) => Task.Delay(time);
        }

        private sealed class LocationNames : ILocationLanguageService
        {
            public string GetLocationName(string key) => key;
        }
    }
}
