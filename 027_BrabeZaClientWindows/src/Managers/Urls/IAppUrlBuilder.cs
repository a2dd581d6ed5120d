/*
 * Declares one step that builds up an AppUrls object from an AppUrlsContext.
 */
namespace BrabeZa.Client.Windows.Managers.Urls
{
	public interface IAppUrlBuilder
    {
        void BuildUp(AppUrls appUrls, AppUrlsContext appUrlsContext);
    }
}
