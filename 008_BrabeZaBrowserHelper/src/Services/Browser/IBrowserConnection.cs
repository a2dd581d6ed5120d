using System;
using System.Threading;
using System.Threading.Tasks;

namespace BrabeZa.BrowserHelper.Services.Browser
{
  /// <summary>
  /// The raw byte streams to and from the browser.
  /// </summary>
  public interface IBrowserConnection
  {
    Task<ReadOnlyMemory<byte>> ReceiveAsync(int length, CancellationToken cancelToken = default);
    Task SendAsync(byte[] bytes, CancellationToken cancelToken = default);
  }
}
