/*
 * Holds one app or web shortcut entry as stored in settings and shown in the options list. Name,
 * icon path and path-or-link raise change notifications, so later icon updates reach bound views.
 * The type and the default-browser and default-mail flags are plain properties.
 */
namespace BrabeZa.Client.Windows.Options.Shortcut
{
    using System.Runtime.Serialization;
    using Caliburn.Micro;
    using Framework;

    public class ShortcutInfo : PropertyChangedBase
    {
        private string _name;

        private string _iconPath;

        private string _pathOrLink;

        [DataMember] public bool IsDefaultBrowser { get; set; }

        [DataMember] public bool IsDefaultMailClient { get; set; }

        [DataMember] public ShortcutType Type { get; set; }

        [DataMember]
        public string IconPath
        {
            get => _iconPath;
            set => this.SetProperty(ref _iconPath, value, nameof(IconPath));
        }

        [DataMember]
        public string Name
        {
            get => _name;
            set => this.SetProperty(ref _name, value, nameof(Name));
        }

        [DataMember]
        public string PathOrLink
        {
            get => _pathOrLink;
            set => this.SetProperty(ref _pathOrLink, value, nameof(PathOrLink));
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
