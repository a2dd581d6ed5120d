using System;
using System.IO;
using System.Reactive.Concurrency;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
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
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace BrabeZa.Client.Tests
{
    /// <summary>
    /// The data folder as the installer and the App Service leave it (TLS files, access token, port
    /// file), an App Service on 127.0.0.1, and the client engine objects registered as the WPF
    /// client's container registers them.
    /// </summary>
    internal sealed class EngineHarness : IDisposable
    {
        private const string AccessToken = "client-tests-token";
        private static readonly DiskLocation PortFile = new DiskLocation(DiskArea.ProgramData, "Ports", "BrabeZa.AppService.port.json");
        private static readonly DiskLocation TokenFile = new DiskLocation(DiskArea.Public, "AccessTokens", "AppService_AccessToken");
        private static readonly object Lock = new object();
        private static bool _dataFolderReady;

        private readonly Server _server;

        public EngineHarness(bool startServer = true)
        {
            PrepareDataFolder();
            Service = new TestAppService();
            if (startServer)
            {
                _server = new Server
                {
                    Services = { AppService.Grpc.AppService.BindService(Service).Intercept(new AccessTokenCheck(AccessToken)) },
                    Ports = { new ServerPort("127.0.0.1", ServerPort.PickUnused, ServerCredentials()) }
                };
                _server.Start();
                PortStorage.Save(new AppServicePortConfiguration { Port = BoundPort() });
            }

            Container = CreateContainer();
        }

        public TestAppService Service { get; }
        public SimpleContainer Container { get; }

        public T Get<T>() => Container.GetInstance<T>();

        public static ITypedStorage<AppServicePortConfiguration> PortStorage { get; } =
            new JsonFileStorage<AppServicePortConfiguration>(new DiskIOService(), PortFile);

        private int BoundPort()
        {
            foreach (var port in _server.Ports)
            {
                return port.BoundPort;
            }

            throw new InvalidOperationException("no port");
        }

        /// <summary>The engine registrations of the WPF client's ContainerInitializer (027).</summary>
        private static SimpleContainer CreateContainer()
        {
            var container = new SimpleContainer();
            container.Instance<ISyncContext>(new TestSyncContext());
            container.Instance<ILocationLanguageService>(new LocationNames());
            container.Singleton<IEventAggregator, EventAggregator>();
            container.Singleton<ILocationsService, LocationsService>();
            container.Singleton<IPreferencesService, PreferencesService>();
            container.Singleton<ICustomPreferencesService, CustomPreferencesService>();
            container.Singleton<IInAppMessagesService, InAppMessagesService>();
            container.Singleton<IParameterService, ParameterService>();
            container.Singleton<ISubscriptionService, SubscriptionService>();
            container.Singleton<IVpnService, VpnService>();
            container.Singleton<ISupportService, SupportService>();
            container.Singleton<IApplicationCoreService, BelvinexEngineService>();
            container.Singleton<ILicensingService, LicensingService>();
            container.Singleton<IStatusService, StatusService>();
            container.Singleton<EngineProxy.Services.Update.IUpdateService, EngineProxy.Services.Update.UpdateService>();
            container.Singleton<IDiskIOService, DiskIOService>();
            container.Handler<ITypedStorage<AppServicePortConfiguration>>(_ => PortStorage);
            container.Singleton<IAppServiceClientFactory, NetFrameworkAppServiceClientFactory>();
            container.Instance<ILoggerFactory>(NullLoggerFactory.Instance);
            container.Singleton<IConverter, Converter>();
            container.Singleton<IStateProxy, StateProxy>();
            container.Singleton<ILocationProxy, LocationProxy>();
            container.Singleton<ISubscriptionProxy, SubscriptionProxy>();
            container.Singleton<ILatestAppProxy, LatestAppProxy>();
            container.Singleton<IPreferencesProxy, PreferencesProxy>();
            container.Singleton<IDialogActionProxy, DialogActionProxy>();
            container.Singleton<IInternetReachabilityProxy, InternetReachabilityProxy>();
            IAppServiceEventSink eventSink = null;
            container.Handler<IAppServiceEventSink>(c => eventSink ?? (eventSink = new AppServiceEventSinkFactory().Create(
                (IAppServiceClientFactory)c.GetInstance(typeof(IAppServiceClientFactory), null),
                (ILoggerFactory)c.GetInstance(typeof(ILoggerFactory), null))));
            container.Singleton<IJsonRpcEngineService, EngineServiceProxy>();
            container.Singleton<IJsonRpcEventsListener, EventListenerProxy>();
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
        public static void WaitFor(Func<bool> condition, string what)
        {
            var deadline = DateTime.UtcNow.AddSeconds(15);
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
            Get<IJsonRpcEventsListener>().Stop();
            _server?.KillAsync().Wait();
        }

        private static ServerCredentials ServerCredentials()
        {
            var io = new DiskIOService();
            var paths = new ServiceCertPathProvider(ServiceType.AppService);
            // One pair serves as the server's and the client's: both are signed by the one CA.
            return new SslServerCredentials(
                new[] { new KeyCertificatePair(io.ReadAllText(paths.ClientCert), io.ReadAllText(paths.ClientKey)) },
                io.ReadAllText(paths.ServiceCACert), SslClientCertificateRequestType.RequestAndRequireAndVerify);
        }

        private static void PrepareDataFolder()
        {
            lock (Lock)
            {
                if (_dataFolderReady)
                {
                    return;
                }

                DiskAreaPaths.DataRoot = Path.Combine(Path.GetTempPath(), "brabeza-client-tests-" + Guid.NewGuid().ToString("N"));
                var io = new DiskIOService();
                var paths = new ServiceCertPathProvider(ServiceType.AppService);
                var (ca, cert, key) = CreateCertificates();
                io.WriteAllText(paths.ServiceCACert, ca);
                io.WriteAllText(paths.ClientCert, cert);
                io.WriteAllText(paths.ClientKey, key);
                io.WriteAllText(TokenFile, AccessToken);
                _dataFolderReady = true;
            }
        }

        /// <summary>A CA and a leaf for 127.0.0.1 it signs, in PEM.</summary>
        private static (string ca, string cert, string key) CreateCertificates()
        {
            using var caKey = RSA.Create(2048);
            var caRequest = new CertificateRequest("CN=Client Tests CA", caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            caRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign, true));
            using var ca = caRequest.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(2));

            using var leafKey = RSA.Create(2048);
            var leafRequest = new CertificateRequest("CN=localhost", leafKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var san = new SubjectAlternativeNameBuilder();
            san.AddIpAddress(System.Net.IPAddress.Loopback);
            san.AddDnsName("localhost");
            leafRequest.CertificateExtensions.Add(san.Build());
            using var leaf = leafRequest.Create(ca, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1), new byte[] { 1, 2, 3, 4 });
            return (ca.ExportCertificatePem(), leaf.ExportCertificatePem(), leafKey.ExportPkcs8PrivateKeyPem());
        }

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
