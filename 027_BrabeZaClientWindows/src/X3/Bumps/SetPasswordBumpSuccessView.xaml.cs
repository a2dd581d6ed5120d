/*
 * Code-behind for a dialog view that derives from GenericDialog; its constructor only loads the
 * XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    /// <summary>
    /// Interaction logic for SetPasswordBumpSuccessView.xaml
    /// </summary>
    public partial class SetPasswordBumpSuccessView : GenericDialog
    {
        public SetPasswordBumpSuccessView()
        {
            InitializeComponent();
        }
    }
}
