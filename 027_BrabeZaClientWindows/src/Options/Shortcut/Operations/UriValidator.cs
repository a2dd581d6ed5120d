/*
 * Checks a typed web address before a website shortcut is made, adding https when no scheme is
 * given. Both a framework URI check and a pattern check must pass.
 */
using System;
using System.Text.RegularExpressions;

namespace BrabeZa.Client.Windows.Options.Shortcut.Operations
{
    public class UriValidator : IUriValidator
    {
        public bool Validate(string url)
        {
            if (!url.Contains("://"))
            {
                url = "https://" + url;
            }
            return CheckLinkValidityWithUri(url) && CheckLinkValidity(url);
        }

        private bool CheckLinkValidity(string urlToValidate)
        {
            var urlPattern = @"^http(s)?://([a-z0-9-]|\.)+\.([a-z]{2,})(/.*)?$";
            var checkURL = new Regex(urlPattern, RegexOptions.IgnoreCase);
            return checkURL.IsMatch(urlToValidate);
        }

        private bool CheckLinkValidityWithUri(string urlToValidate)
        {
            if (!Uri.IsWellFormedUriString(urlToValidate, UriKind.Absolute))
            {
                return false;
            }

            Uri validatedURI;
            return Uri.TryCreate(urlToValidate, UriKind.Absolute, out validatedURI);
        }
    }
}
