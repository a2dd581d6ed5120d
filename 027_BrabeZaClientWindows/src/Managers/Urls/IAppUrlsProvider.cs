/*
 * Holds the application's URL set as a replaceable IAppUrls property.
 */
namespace BrabeZa.Client.Windows.Managers.Urls
{
    public interface IAppUrlsProvider
    {
        IAppUrls Urls { get; set; }
    }
}
