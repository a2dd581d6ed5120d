namespace BrabeZa.Client.Windows.LocationPicker
{
    /// <summary>
    /// What the location picker shows: the active tab, a country's clusters, or search results.
    /// </summary>
    public enum VisibleLocationPickerContent
    {
        ActiveTabContent,
        Clusters,
        SearchResults,
        NoSearchResults
    }
}
