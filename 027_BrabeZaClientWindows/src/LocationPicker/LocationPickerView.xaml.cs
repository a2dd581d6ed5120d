using System.Reflection.Emit;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.LocationPicker
{
    /// <summary>
    /// Location picker view interface logic
    /// </summary>
    public partial class LocationPickerView
    {
    }
}
