using System;
using System.Collections.Generic;
using System.Text;

namespace BrabeZa.Utils
{
    /// <summary>
    /// Formatting helpers for log lines and messages.
    /// </summary>
    public static class FormatExtensions
    {
        /// <summary>
        /// string.Format with the format as the receiver: "{0}_{1}".Fmt(a, b).
        /// </summary>
        public static string Fmt(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// Same as JoinStrings: the items' ToString joined with the separator.
        /// </summary>
        public static string ToStringJoin<T>(this IEnumerable<T> items, string separator)
        {
            return items.JoinStrings(separator);
        }

        /// <summary>
        /// The message of the exception followed by those of its inner exceptions, outermost first.
        /// </summary>
        public static string GetFullMessage(this Exception exception)
        {
            var message = new StringBuilder();
            for (var ex = exception; ex != null; ex = ex.InnerException)
            {
                if (message.Length > 0)
                {
                    message.Append(" ---> ");
                }
                message.Append(ex.Message);
            }

            return message.ToString();
        }
    }
}
