using System;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace BrabeZa.Services.Common
{
    public class AsyncStreamWrapper
    {
        private readonly string _description;

        public AsyncStreamWrapper(string description)
        {
            _description = description;
        }

        /// <summary>
        /// setupHandler must subscribe the callback and teardownHandler must remove that same
        /// callback. The initial value from initQueueHandler is processed before any queued
        /// emission.
        /// </summary>
        public async Task WrapAsync<T>(
            ILogger logger,
            Action<Action<T>> setupHandler,
            Action<Action<T>> teardownHandler,
            Func<T> initQueueHandler,
            Func<T, Task> processHandler)
        {
            try
            {
                // Setup a channel to queue the asynchronous items into for consumption
                var channel = Channel.CreateUnbounded<T>(new UnboundedChannelOptions
                {
                    SingleWriter = true,
                    SingleReader = true
                });

                // Subscribe to stream emissions and reroute to channel
                Action<T> handleStreamEmission = x => channel.Writer.TryWrite(x);

                setupHandler(handleStreamEmission);

                // Start a background task on the channel for processing emitted results
                var queueProcessingTask = Task.Run(async () =>
                {
                    T initialQueue = initQueueHandler();

                    await processHandler(initialQueue);

                    // The loop ends only when the writer is completed and all queued items are
                    // drained, so every emission received before Complete is processed in order.
                    while (await channel.Reader.WaitToReadAsync())
                    {
                        T item;
                        while (channel.Reader.TryRead(out item))
                        {
                            await processHandler(item);
                        }
                    }
                });

                logger.LogTrace($"{_description} observable stream emissions processed as completed");

                // Teardown runs right after the task is started, not after the stream ends, so
                // only emissions arriving in between are captured.
                teardownHandler(handleStreamEmission);

                channel.Writer.Complete();

                await queueProcessingTask;

                logger.LogTrace($"{_description} observable stream processing completed");
            }
            catch (InvalidOperationException e)
            {
                logger.LogTrace($"{_description} stream emission cancelled: {e.TargetSite}");
            }
            catch (Exception e)
            {
                logger.LogError(e, $"Error processing {_description} streaming subscription.");
            }
        }
    }
}
