/*
 * Base view model for a shortcut tile. It holds the name, icon, path or web link and
 * name-visibility flag, each with change notification. Subclasses decide how Open launches the
 * shortcut.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using Common.Logging;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
    public abstract class ShortcutViewModel : PropertyChangedBase, IShortcutViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<ShortcutViewModel>();
        
        private string _name;
        private string _icon;
        private bool _canShowName;
        private string _appPathOrWebLink;

        public virtual string Name
        {
            get => _name;
            set
            {
                this.SetProperty(ref _name, value);
                // Also raises a CanShowName change whenever Name is set, so bindings re-read the
                // flag after a rename even though its value is unchanged.
                NotifyOfPropertyChange(() => CanShowName);
            }
        }

        public string Icon
        {
            get => _icon;
            set => this.SetProperty(ref _icon, value);
        }

        public bool CanShowName
        {
            get => _canShowName;
            set => this.SetProperty(ref _canShowName, value);
        }

        public string AppPathOrWebLink
        {
            get => _appPathOrWebLink;
            set => this.SetProperty(ref _appPathOrWebLink, value);
        }

        public abstract void Open();
    }
}
