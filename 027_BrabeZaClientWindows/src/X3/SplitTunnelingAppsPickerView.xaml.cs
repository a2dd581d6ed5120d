using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3
{
    public partial class SplitTunnelingAppsPickerView
    {
        /// <summary>
        /// Named elements bind to view-model members by Caliburn.Micro convention.
        /// </summary>
        public SplitTunnelingAppsPickerView()
        {
        }
    }
}
