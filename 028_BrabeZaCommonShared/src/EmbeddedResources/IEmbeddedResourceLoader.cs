/*
 * Reads the text content of a named resource embedded in an assembly, asynchronously.
 */
using System.Reflection;
using System.Threading.Tasks;

namespace BrabeZa.Common.Shared.EmbeddedResources {
    public interface IEmbeddedResourceLoader {
        Task<string> ReadContentAsync(Assembly assembly, string resource);
    }
}
