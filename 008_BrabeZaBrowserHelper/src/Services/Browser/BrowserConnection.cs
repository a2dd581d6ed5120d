/*
 * Wraps an input and an output stream as the raw byte transport beneath BrowserClient.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace BrabeZa.BrowserHelper.Services.Browser
{
  public class BrowserConnection : IBrowserConnection
  {
    private readonly Stream _inStream;
    private readonly Stream _outStream;

    public BrowserConnection(Stream inStream, Stream outStream)
    {
      _inStream = inStream ?? throw new ArgumentNullException(nameof(inStream));
      _outStream = outStream ?? throw new ArgumentNullException(nameof(outStream));
    }

    public async Task<ReadOnlyMemory<byte>> ReceiveAsync(int length, CancellationToken cancelToken = default)
    {
      byte[] buffer = new byte[length];
      // One read may return fewer bytes than requested; the result is sliced to what actually
      // arrived, and callers loop for the rest.
      int numBytesRead = await _inStream.ReadAsync(buffer, cancelToken);
      // A zero-byte read means the input stream has ended, reported as
      // BrowserConnectionClosedException.
      if (numBytesRead == 0)
      {
        throw new BrowserConnectionClosedException();
      }

      return buffer.AsMemory(0, numBytesRead);
    }

    public async Task SendAsync(byte[] bytes, CancellationToken cancelToken = default)
    {
      await _outStream.WriteAsync(bytes);
    }
  }
}
