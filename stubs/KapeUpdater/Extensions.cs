// Stand-in for the updater library's collection extensions (KAPE.Updater.Extensions) that the App Service also uses.
using System.Collections.Generic;
using System.Linq;

namespace KAPE.Updater.Extensions
{
    public static class EnumerableExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();
    }
}
