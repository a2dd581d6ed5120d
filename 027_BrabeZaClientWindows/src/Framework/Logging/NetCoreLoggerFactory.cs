using Microsoft.Extensions.Logging;

namespace BrabeZa.Client.Windows.Framework.Logging
{
    /// <summary>
    /// Hands the .NET gRPC client a NetCoreLogger per category, so its messages go to the
    /// client's Common.Logging log. Providers added later are ignored.
    /// </summary>
    public class NetCoreLoggerFactory : ILoggerFactory
    {
        public ILogger CreateLogger(string categoryName)
        {
            return new NetCoreLogger(categoryName);
        }

        public void AddProvider(ILoggerProvider provider)
        {
        }

        public void Dispose()
        {
        }
    }
}
