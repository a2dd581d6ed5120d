namespace TokenLib
{
    /// <summary>
    /// Cases are nested records deriving from this one; match on their type.
    /// </summary>
    public record Credentials()
    {
        public record Bearer(string bearerToken) : Credentials;
        public record Oauth(OAuthArgs oauthCredentials) : Credentials;
    }

    /// <summary>
    /// Records compare by value, so any two Cat or Srt items are equal.
    /// </summary>
    public record TokenCacheItem()
    {
        public record Cat : TokenCacheItem; // client access token
        public record Srt : TokenCacheItem; // site realtime token
        public record Dat(string ip, string locationId, DipLocationMeta meta) : TokenCacheItem; // device access token
        public record Drt(string ip, string locationId) : TokenCacheItem; // device realtime token
    }
}
