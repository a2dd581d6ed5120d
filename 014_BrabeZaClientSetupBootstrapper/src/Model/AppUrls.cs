namespace BrabeZa.Client.Setup.Bootstrapper.Model
{
    public interface IAppUrls
    {
        string UserCancelSupport { get; }
        string NetworkErrorSupport { get; }
        string DownloadApp { get; }
    }

    /// <summary>
    /// Web pages the installer can send the user to: installation help after a cancel or after a
    /// network error, and the download page. Each property returns a fixed constant.
    /// </summary>
    public class AppUrls : IAppUrls
    {
        public string UserCancelSupport => "https://www.brabeza.com/support/troubleshooting/installation/";
        public string NetworkErrorSupport => "https://www.brabeza.com/support/troubleshooting/installation/network/";
        public string DownloadApp => "https://www.brabeza.com/download/";
    }
}
