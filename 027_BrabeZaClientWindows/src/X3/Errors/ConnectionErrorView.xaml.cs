/*
 * Code-behind for the connection error view; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public partial class ConnectionErrorView
    {
        public ConnectionErrorView()
        {
            InitializeComponent();
        }
    }
}
