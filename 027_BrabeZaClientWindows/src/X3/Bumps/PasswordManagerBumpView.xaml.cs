/*
 * Code-behind for the password manager prompt. It only builds the XAML controls declared for it.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    /// <summary>
    /// Interaction logic for PasswordManagerBumpView.xaml
    /// </summary>
    public partial class PasswordManagerBumpView : UserControl
    {
        public PasswordManagerBumpView()
        {
            InitializeComponent();
        }
    }
}
