/*
 * Code-behind for a WPF window; its constructor only loads the XAML-defined layout.
 */
using System.Windows;
using BrabeZa.Client.Windows.Framework.Windows;

namespace BrabeZa.Client.Windows.Main
{
    public partial class ContactUsDialogView : Window
    {
        public ContactUsDialogView()
        {
            InitializeComponent();
        }
    }
}
