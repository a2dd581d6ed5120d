/*
 * Declares the partial MoreMenuView class with a parameterless constructor that does nothing.
 */
namespace BrabeZa.Client.Windows.X3.VPN
{
    public partial class MoreMenuView
    {
        public MoreMenuView()
        {
        }
    }
}
