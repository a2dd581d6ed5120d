/*
 * Declares the partial ConnectionStateView class with a parameterless constructor that does
 * nothing.
 */
namespace BrabeZa.Client.Windows.X3.VPN
{
    public partial class ConnectionStateView
    {
        public ConnectionStateView()
        {
        }
    }
}
