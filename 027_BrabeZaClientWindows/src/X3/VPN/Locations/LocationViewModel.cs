/*
 * Wraps a Location for display and adds bindable default, favourite, DIP and IP values. The base
 * constructor takes the default flag as given. When the location is a DipLocation, it copies that
 * IP and sets IsDip; otherwise Ip stays null and IsDip stays false.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3.VPN.Locations
{
    public class LocationViewModel : PropertyChangedBase
    {
        private Location _location;
        private bool _isDefault;
        private bool _isDip;
        private string _ip;
        private bool _isFavorite;

        public LocationViewModel(Location location, bool isDefault)
        {
            _location = location;
            _isDefault = isDefault;
            // The values go through the property setters here, so they use the same SetProperty
            // path as later changes.
            if (location is DipLocation dipLocation)
            {
                Ip = dipLocation.Ip;
                IsDip = true;
            }
        }

        /// <summary>
        /// The location picker's node for a location: the default flag comes from the location
        /// itself, and the favourite flag is kept current by the picker through SetIsFavorite.
        /// </summary>
        public LocationViewModel(Location location, IEventAggregator eventAggregator, ILocationsService locationsService, IAppContext appContext)
            : this(location, location.IsDefault)
        {
            // The field is assigned directly rather than through SetIsFavorite, because nothing
            // can be bound to the object while it is still being constructed.
            _isFavorite = location.IsFavorite;
        }

        /// <summary>
        /// IsFavorite is read-only, so favourite state changes only through SetIsFavorite. That
        /// method passes nameof(IsFavorite), so the change is reported under the property's name
        /// rather than the method's.
        /// </summary>
        public bool IsFavorite => _isFavorite;

        public void SetIsFavorite(bool isFavorite)
        {
            this.SetProperty(ref _isFavorite, isFavorite, nameof(IsFavorite));
        }

        public Location Location
        {
            get => _location;
            set => this.SetProperty(ref _location, value);
        }

        public bool IsDefault
        {
            get => _isDefault;
            set => this.SetProperty(ref _isDefault, value);
        }

        public bool IsDip
        {
            get => _isDip;
            set => this.SetProperty(ref _isDip, value);
        }

        public string Ip
        {
            get => _ip;
            set => this.SetProperty(ref _ip, value);
        }
    }
}
