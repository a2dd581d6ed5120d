/*
 * Removes a leading "(Update App)" marker from a name, matched case-insensitively, together with
 * any whitespace that follows it.
 */
using System;

namespace BrabeZa.AppService.Implementation
{
	public static class LocationNameSanitizer
	{
		private const string UpdateAppPrefix = "(Update App)";

		public static string Strip(string name)
		{
			if (string.IsNullOrEmpty(name) || !name.StartsWith(UpdateAppPrefix, StringComparison.OrdinalIgnoreCase))
			{
				return name;
			}

			var stripped = name.Substring(UpdateAppPrefix.Length).TrimStart();
			// If nothing is left after the prefix, the original name is kept, so "(update app)  "
			// comes back unchanged rather than empty.
			return stripped.Length == 0 ? name : stripped;
		}
	}
}
