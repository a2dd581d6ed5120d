using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Main.X2.Research
{
    /// <summary>
    /// Interaction logic for ChildView.xaml
    /// </summary>
    public partial class ChildView : UserControl
    {
        public ChildView()
        {
            // Builds the XAML tree; Caliburn.Micro then binds the GoHome button by its name to a
            // matching view model method.
            InitializeComponent();
        }
    }
}
