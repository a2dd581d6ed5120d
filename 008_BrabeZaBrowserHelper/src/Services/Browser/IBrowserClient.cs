using System.Threading;
using System.Threading.Tasks;

namespace BrabeZa.BrowserHelper.Services.Browser
{
  /// <summary>
  /// Sends and receives whole JSON messages over the browser connection.
  /// </summary>
  public interface IBrowserClient
  {
    Task SendAsync<T>(T value, CancellationToken cancelToken = default);
    Task SendErrorAsync(string errorText, CancellationToken cancelToken = default);
    Task<T> ReceiveAsync<T>(CancellationToken cancelToken = default);
  }
}
