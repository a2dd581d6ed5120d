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
        /// onChangeSubscribed must subscribe the callback and onChangeUnsubscribed must remove that
        /// same callback. The initial value from onGetCurrent is processed before any queued
        /// emission; a null one only with processNullCurrent. Runs until onStateChange throws (the
        /// write fails once the client has gone).
        /// </summary>
        public async Task WrapAsync<T>(
            ILogger logger,
            Action<Action<T>> onChangeSubscribed,
            Action<Action<T>> onChangeUnsubscribed,
            Func<T> onGetCurrent,
            Func<T, Task> onStateChange,
            bool processNullCurrent = false)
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

                onChangeSubscribed(handleStreamEmission);

                // Start a background task on the channel for processing emitted results
                var queueProcessingTask = Task.Run(async () =>
                {
                    T initialQueue = onGetCurrent();

                    if (initialQueue != null || processNullCurrent)
                    {
                        await onStateChange(initialQueue);
                    }

                    // The loop ends only when the writer is completed and all queued items are
                    // drained, so every emission received before Complete is processed in order.
                    while (await channel.Reader.WaitToReadAsync())
                    {
                        T item;
                        while (channel.Reader.TryRead(out item))
                        {
                            await onStateChange(item);
                        }
                    }
                });

                try
                {
                    await queueProcessingTask;
                }
                finally
                {
                    // Teardown runs once the processing has ended, so the stream keeps every
                    // emission until then.
                    onChangeUnsubscribed(handleStreamEmission);

                    channel.Writer.Complete();
                }

                logger.LogTrace($"{_description} observable stream emissions processed as completed");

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
