/*
 * Checks that cancelling a network-change update stream makes the service drop its subscriber. The
 * test counts the service's "Subscriber removed" lines in the fixture's captured output before and
 * after the call. It polls for a higher count instead of checking once, because the service
 * removes the subscriber at some later moment.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.SystemService.Grpc;
using Xunit;

namespace BrabeZa.SystemService.Tests
{
    /// <summary>
    /// The SystemService's update streams end on the service when their client goes away.
    /// </summary>
    [Collection(nameof(SystemServiceCollection))]
    public class SystemServiceStreamTests
    {
        private const string Removed = "GetNetworkChangeUpdateStream: Subscriber removed";
        private readonly SystemServiceFixture _fixture;

        public SystemServiceStreamTests(SystemServiceFixture fixture) => _fixture = fixture;

        [Fact]
        public async Task NetworkChangeStream_IsRemovedWhenTheClientCancelsWithNoNetworkChange()
        {
            // This is the baseline count. The fixture is shared by the collection, so earlier
            // tests may already have logged removals.
            var removed = Count(Removed);
            using (var cts = new CancellationTokenSource())
            using (var stream = _fixture.Client.GetNetworkChangeUpdateStream(new GetNetworkChangeUpdateRequest(), cancellationToken: cts.Token))
            {
                // The read uses CancellationToken.None so it is not tied to cts. The service must
                // send one message before any network change for this assert to pass.
                Assert.True(await stream.ResponseStream.MoveNext(CancellationToken.None));
                cts.Cancel();
            }

            var deadline = DateTime.UtcNow.AddSeconds(10);
            // Polls every 100 ms for up to 10 s until a new removal line appears.
            while (Count(Removed) == removed)
            {
                Assert.True(DateTime.UtcNow < deadline, "the service kept the stream of a client that has gone");
                await Task.Delay(100);
            }
        }

        /// <summary>
        /// Splitting on n matches gives n + 1 parts. For example, two matches give three parts and
        /// a count of 2.
        /// </summary>
        private int Count(string line) => _fixture.Output.Split(line).Length - 1;
    }
}
