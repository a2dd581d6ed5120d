using BrabeZa.Client.Windows.ConnectionScreen.Location;
using BrabeZa.Client.Windows.Framework.TreeView;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Point = System.Windows.Point;

namespace BrabeZa.Client.Windows.LocationPicker
{
    /// <summary>
    /// Interaction logic for ClustersTreeView.xaml
    /// </summary>
    public partial class ClustersTreeView : UserControl
    {
    }
}
