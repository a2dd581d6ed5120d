/*
 * Exposes one flag telling callers whether logging should happen.
 */
using Microsoft.Extensions.Configuration;

namespace BrabeZa.Common.Shared.Configuration {
    public interface ILogSettings {
        bool ShouldLog { get; }
    }
}
