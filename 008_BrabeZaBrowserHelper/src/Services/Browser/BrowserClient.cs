/*
 * Frames JSON messages over an IBrowserConnection: each message is a four-byte length prefix
 * followed by that many UTF-8 bytes of snake_case JSON. Outgoing values and error responses are
 * serialized, prefixed and written through SendFrameAsync, whose one-slot semaphore makes
 * concurrent senders write whole frames in turn. ReceiveAsync reads the prefix, then the body,
 * looping because the connection may return fewer bytes than asked, and deserializes into T, so an
 * IBrowserCommand target goes through JsonBrowserCommandConverter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.BrowserHelper.Handlers;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace BrabeZa.BrowserHelper.Services.Browser
{
  public class BrowserClient : IBrowserClient
  {
    private readonly ILogger<BrowserClient> _logger;
    private readonly IBrowserConnection _connection;
    private readonly JsonSerializerSettings _serializerSettings;
    private readonly System.Text.Encoding _encoding = System.Text.Encoding.UTF8;
    // Events are pushed from the app service's stream threads while replies are sent from the command loop: one
    // frame is written at a time so that they never interleave on the output.
    private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);

    public BrowserClient(ILogger<BrowserClient> logger, IBrowserConnection connection)
    {
      _logger = logger;
      _connection = connection ?? throw new ArgumentNullException(nameof(connection));
      // The same settings serve sending and receiving, so property names and enum values are
      // written and read in snake_case both ways.
      _serializerSettings = new JsonSerializerSettings()
      {
        ContractResolver = new DefaultContractResolver()
        {
          NamingStrategy = new SnakeCaseNamingStrategy()
        },
        Converters =
        {
          // Default to snake_case serialization of enums
          new StringEnumConverter(typeof(SnakeCaseNamingStrategy)),
          new JsonBrowserCommandConverter(),
        },
      };
    }

    public async Task SendAsync<T>(T value, CancellationToken cancelToken = default)
    {
      string json = JsonConvert.SerializeObject(value, _serializerSettings);
      byte[] jsonBytes = _encoding.GetBytes(json);
      // BitConverter writes the int in the platform's byte order; a 10-byte JSON body yields a
      // 14-byte frame: 4 bytes holding 10, then the body.
      byte[] messageBytes = BitConverter.GetBytes(jsonBytes.Length).Concat(jsonBytes).ToArray();

      await SendFrameAsync(messageBytes, CancellationToken.None);
    }

    public async Task SendErrorAsync(string errorText, CancellationToken cancelToken = default)
    {
      // Error replies use the ordinary response envelope, named "error" with the error type.
      string json = JsonConvert.SerializeObject(new Response<ErrorMessage>(
        name: "error",
        type: ResponseType.Error,
        data: new ErrorMessage(errorText)
        ), _serializerSettings);
      byte[] jsonBytes = _encoding.GetBytes(json);
      byte[] messageBytes = BitConverter.GetBytes(jsonBytes.Length).Concat(jsonBytes).ToArray();

      await SendFrameAsync(messageBytes, cancelToken);
    }

    private async Task SendFrameAsync(byte[] messageBytes, CancellationToken cancelToken)
    {
      await _sendLock.WaitAsync(cancelToken);
      try
      {
        await _connection.SendAsync(messageBytes, cancelToken);
      }
      finally
      {
        // Releasing in finally keeps a failed write from leaving the lock held, which would block
        // every later send.
        _sendLock.Release();
      }
    }

    public async Task<T> ReceiveAsync<T>(CancellationToken cancelToken = default)
    {
      // First, read the length of the message
      var lengthBytesResult = await _connection.ReceiveAsync(sizeof(int), cancelToken);
      // The length prefix may arrive in pieces too: read on until all four bytes are in.
      while (lengthBytesResult.Length < sizeof(int))
      {
        var rest = await _connection.ReceiveAsync(sizeof(int) - lengthBytesResult.Length, cancelToken);
        lengthBytesResult = lengthBytesResult.ToArray().Concat(rest.ToArray()).ToArray();
      }
      int msgLength = BitConverter.ToInt32(lengthBytesResult.Span);
      // A zero or negative length is rejected before the body buffer is allocated.
      if (msgLength <= 0)
      {
        throw new Exception($"Invalid message length: {msgLength}");
      }

      // Next, read the message
      var messageBytes = new byte[msgLength];
      int numBytesRead = 0;
      while (numBytesRead < msgLength)
      {
        // Each read asks only for the bytes still missing, so it never runs into the next frame;
        // for a 100-byte body whose first read returns 60, the next asks for 40 and copies them at
        // offset 60.
        var bytesResult = await _connection.ReceiveAsync(msgLength - numBytesRead, cancelToken);
        bytesResult.CopyTo(new Memory<byte>(messageBytes, numBytesRead, bytesResult.Length));
        numBytesRead += bytesResult.Length;
      }

      // Finally, deserialize the message/command
      var json = _encoding.GetString(messageBytes);
      _logger.LogDebug(json);

      T value = JsonConvert.DeserializeObject<T>(json, _serializerSettings);
      // DeserializeObject yields null for a JSON null body; that counts as a failure, logged with
      // the raw text first.
      if (value == null)
      {
        _logger.LogDebug($"Failed to deserialize JSON: \"{typeof(T)}\"{Environment.NewLine}{json}");
        throw new Exception("Failed to deserialize JSON");
      }

      return value;
    }
  }
}
