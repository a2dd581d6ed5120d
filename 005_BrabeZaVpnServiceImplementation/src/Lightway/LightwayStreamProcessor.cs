using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using BrabeZa.VpnService.Implementation.Lightway.Data;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Extensions.Logging;
using System.Runtime.CompilerServices;
using BrabeZa.Common;

namespace BrabeZa.VpnService.Implementation.Lightway
{
    public class LightwayStreamProcessor : ILightwayStreamProcessor
    {
        public event Action<LightwayStateChange> StateChanged;

        public event Action<LightwayLogMessage> NewLogLine;

        private readonly ILogger<LightwayStreamProcessor> _logger;

        public LightwayStreamProcessor(ILogger<LightwayStreamProcessor> logger)
        {
            _logger = logger;
        }

        /// <summary>Read from the stream until it is consumed.  Each line is parsed.</summary>
        /// <param name="stream"></param>
        public void Process(StreamReader stream)
        {
            try
            {
                //No efficient read-line-by-line-asynchronous function is available.  So manageed asynchronous calls
                //to ReadLineAsync.
                _logger.LogDebug("Begin processing stream");
                // Blocks the calling thread until the stream ends or a read fails, so call this
                // off any thread that must stay responsive.
                while (!stream.EndOfStream)
                {
                    // Waits synchronously on each asynchronous read; lines are handled strictly in
                    // arrival order.
                    string logLine = stream.ReadLineAsync().GetAwaiter().GetResult();
                    _logger.LogDebug($"Processing: {logLine}");
                    ParseLogLine(logLine);
                }
                _logger.LogDebug("Process while loop completed");
            }
            catch (Exception e)
            {
                // A read error ends processing for good; it is logged, not rethrown.
                _logger.LogError(e, "Error reading from lightway stream");
            }
        }

        /// <summary>Parses a log message line from lightway.exe and updates any relevant information / generates events if connectivity is impacted.</summary>
        /// <param name="line"></param>
        /// <returns>Parsed logline, or a message holding the raw line if not parsable</returns>
        private LightwayLogMessage ParseLogLine(string line)
        {
            LightwayLogMessage lightwayLogMessage;

            try
            {
                //Messages are in JSON format.  This creates a program with terrible JSON ugliness
                //because the Lightway client sends back contextual information as a JSON string.
                //(Yes, a JSON encoded JSON string.).

                //In order to workaround this, we register a converter that knows how to break
                //apart the JSON string and update our LightwayLogMessage type.

                var options = new JsonSerializerOptions();
                // Converters are tried in the order added, so the reason converter takes
                // precedence over the generic enum converter for any type both can handle.
                options.Converters.Add(new LightwayStateReasonConverter());
                options.Converters.Add(new JsonStringEnumConverter());

                // A line holding JSON null deserializes to null, and the next line then throws, so
                // it is handled as unparsable like empty or malformed lines.
                lightwayLogMessage = JsonSerializer.Deserialize<LightwayLogMessage>(line, options);

                // An unparsable time leaves ParsedTime null rather than failing the line.
                if (DateTime.TryParse(lightwayLogMessage.Time, out DateTime parsedTime))
                {
                    lightwayLogMessage.ParsedTime = parsedTime;
                }

            }
            catch (Exception ex)
            {
                _logger.LogDebug(ex, $"Error parsing log message: {line}");
                // Unparsable lines are still broadcast as raw text but never raise StateChanged.
                lightwayLogMessage = new LightwayLogMessage()
                {
                    Message = line
                };

                NewLogLine?.Invoke(lightwayLogMessage);
                return lightwayLogMessage;
            }

            try
            {
                if (lightwayLogMessage.Context != null)
                {
                    //At least on Windows, Lightway client is handling state changes itself (network state changes).
                    //Consider sending events to infrastructure for detailed metrics to understand differences between this.
                    LightwayLogContext context = lightwayLogMessage.Context;
                    // Raised for every line with a context, even when the state repeats. It fires
                    // before NewLogLine, and a handler exception here skips NewLogLine for this
                    // line.
                    StateChanged?.Invoke(new LightwayStateChange(context.State, context.Reason));
                }


                //Broadcast log message
                NewLogLine?.Invoke(lightwayLogMessage);
            }
            catch (Exception ex)
            {
                _logger.LogDebug(ex, $"Error processing log message: {line}");
            }


            return lightwayLogMessage;
        }

    }
}
