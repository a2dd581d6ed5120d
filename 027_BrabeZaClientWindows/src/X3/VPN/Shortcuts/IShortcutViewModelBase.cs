namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
    /// <summary>
    /// A tile of the shortcuts row: a shortcut, or the Add tile that fills the free places.
    /// </summary>
    public interface IShortcutViewModelBase
    {
        void Open();
    }
}
