using System.Text.RegularExpressions;

namespace BrabeZa.Common.Logging
{
    /// <summary>
    /// Hides the IP addresses in a log line before it leaves the service (diagnostics the user may
    /// send).
    /// </summary>
    public interface IObfuscationUtil
    {
        string ObfuscateLine(string line);
    }

    public class ObfuscationUtil : IObfuscationUtil
    {
        public const string Mask = "x.x.x.x";

        private static readonly Regex Ipv4 = new Regex(@"\b(?:(?:25[0-5]|2[0-4]\d|1?\d?\d)\.){3}(?:25[0-5]|2[0-4]\d|1?\d?\d)\b", RegexOptions.Compiled);

        // Full and compressed IPv6 forms: at least two colons among hex groups.
        private static readonly Regex Ipv6 = new Regex(@"(?<![\w:])(?:[0-9a-fA-F]{1,4}:){1,7}(?::|(?::[0-9a-fA-F]{1,4}){1,6}|[0-9a-fA-F]{1,4})(?![\w:])", RegexOptions.Compiled);

        public string ObfuscateLine(string line)
        {
            if (string.IsNullOrEmpty(line))
            {
                return line;
            }

            line = Ipv4.Replace(line, Mask);
            return Ipv6.Replace(line, match => match.Value.Split(':').Length > 2 ? Mask : match.Value);
        }
    }
}
