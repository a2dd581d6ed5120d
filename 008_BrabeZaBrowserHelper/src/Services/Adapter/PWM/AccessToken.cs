namespace BrabeZa.BrowserHelper.Services.Adapter.PWM
{
    /// <summary>
    /// Carries either a token value or an error text; the constructor does not enforce which one is
    /// set.
    /// </summary>
    public class AccessToken
    {

        public AccessToken(string value, string error=null)
        {
            Value = value;
            Error = error;
        }
        public string Value { get; }
        public string Error { get; }
    }
}
