namespace BrabeZa.Client.Windows.LocationPicker
{
    /// <summary>
    /// The tab the location picker opens on.
    /// </summary>
    public enum ScreenType
    {
        Recommended,
        ByRegion,
        Favorite
    }
}
