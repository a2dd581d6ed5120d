/*
 * Copies every Location property assigned here from an existing Location into a new one, replacing
 * only Flag with a fixed image resource.
 */
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.LocationPicker
{
    public class AvramLocation : Location
    {
        public AvramLocation(Location location)
        {
            Children = location.Children;
            // WPF pack URI pointing at an image compiled into the application assembly.
            Flag = "pack://application:,,,/BrabeZa.Client.Windows;component/Resources/avram.png";
            GeoLocation = location.GeoLocation;
            Id = location.Id;
            IsDefault = location.IsDefault;
            IsFavorite = location.IsFavorite;
            IsRecommended = location.IsRecommended;
            LocalizedName = location.LocalizedName;
            LocationType = location.LocationType;
            Name = location.Name;
            Network = location.Network;
            SortOrder = location.SortOrder;
            Uri = location.Uri;
        }
    }
}
