/*
 * Runs a CustomWindowsService in-process through RunAsIntTests and checks that its host starts
 * with the shared port storages registered and stops when the token is cancelled. TestService adds
 * only a user-information stub and a hosted Controller, whose StartAsync and StopAsync set the two
 * events the test waits on. The storages are read from the service's ServiceProvider, so they are
 * only used after Started is set.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common.Persistence;
using BrabeZa.Common.Service;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace BrabeZa.Foundation.Tests
{
    public class ServiceHostTests
    {
        [Fact]
        public void ServiceStartsItsHostWithTheSharedServicesAndStopsItOnRequest()
        {
            using var dir = new TestDataDir();
            var service = new TestService();
            using var cts = new CancellationTokenSource();

            // RunAsIntTests keeps running until the token is cancelled, so it goes on a worker
            // task while the test waits on the events.
            var run = Task.Run(() => service.RunAsIntTests(cts.Token));

            // Started is set from Controller.StartAsync, which the host calls while starting, so
            // ServiceProvider is usable once this wait succeeds.
            Assert.True(service.Started.Wait(TimeSpan.FromSeconds(20)), "host not started");
            // Saving 4242 through the container's VPN storage and reading it back through a
            // ServerPortHelper built on the three registered storages checks that all of them
            // resolve and the VPN port round-trips.
            var portStorage = service.ServiceProvider.GetRequiredService<IStorage<VpnServicePortConfiguration>>();
            portStorage.Save(new VpnServicePortConfiguration { Port = 4242 });
            Assert.Equal(4242, new ServerPortHelper(
                service.ServiceProvider.GetRequiredService<IStorage<AppServicePortConfiguration>>(), portStorage,
                service.ServiceProvider.GetRequiredService<IStorage<SystemServicePortConfiguration>>()).GetPortConfig(ServiceType.VpnService).Port);

            // The test expects cancelling to end RunAsIntTests, with the host calling StopAsync on
            // the way, which sets Stopped.
            cts.Cancel();

            Assert.True(run.Wait(TimeSpan.FromSeconds(20)), "service did not stop");
            Assert.True(service.Stopped.IsSet);
        }

        private class TestService : CustomWindowsService
        {
            public readonly ManualResetEventSlim Started = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Stopped = new ManualResetEventSlim();

            public TestService()
            {
                ServiceName = "FoundationTest";
            }

            public override string ServiceDescription => "Foundation test service";

            public override ServiceType ServiceType => ServiceType.AppService;

            protected override IHostBuilder ConfigureHost(IHostBuilder hostBuilder) =>
                hostBuilder.ConfigureServices(services =>
                {
                    // Registered as a singleton stub that returns a fixed user id.
                    services.AddSingleton<IUserInformation, TestUserInformation>();
                    // The factory hands the test's two events to the hosted service, so the test
                    // can see when the host starts and stops it.
                    services.AddHostedService(_ => new Controller(Started, Stopped));
                });
        }

        /// <summary>
        /// A hosted service that does no work and only signals start and stop.
        /// </summary>
        private class Controller : IHostedService
        {
            private readonly ManualResetEventSlim _started;
            private readonly ManualResetEventSlim _stopped;

            public Controller(ManualResetEventSlim started, ManualResetEventSlim stopped)
            {
                _started = started;
                _stopped = stopped;
            }

            public Task StartAsync(CancellationToken cancellationToken)
            {
                _started.Set();
                return Task.CompletedTask;
            }

            public Task StopAsync(CancellationToken cancellationToken)
            {
                _stopped.Set();
                return Task.CompletedTask;
            }
        }

        private class TestUserInformation : IUserInformation
        {
            public string GetUserId() => "test-user";

            public void CreateUserIdIfEmpty()
            {
            }
        }
    }
}
