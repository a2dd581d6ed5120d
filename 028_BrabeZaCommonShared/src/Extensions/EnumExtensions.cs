using System.Linq;

namespace BrabeZa.Common.Shared.Extensions {
    public static class EnumExtensions {
        public static bool IsOneOf<T>(this T value, params T[] values) {
            return values.Contains(value);
        }
    }
}
