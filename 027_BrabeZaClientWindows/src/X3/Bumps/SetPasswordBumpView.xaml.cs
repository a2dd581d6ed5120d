using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    /// <summary>
    /// Interaction logic for SetPasswordBumpView.xaml
    /// </summary>
    public partial class SetPasswordBumpView : UserControl
    {
        /// <summary>
        /// The view holds no logic beyond loading its XAML.
        /// </summary>
        public SetPasswordBumpView()
        {
            InitializeComponent();
        }
    }
}
