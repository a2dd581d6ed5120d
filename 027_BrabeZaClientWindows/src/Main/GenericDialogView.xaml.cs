using System.Windows;

namespace BrabeZa.Client.Windows.Main
{
    /// <summary>
    /// Interaction logic for GenericDialogView.xaml
    /// </summary>
    public partial class GenericDialogView
    {
        /// <summary>
        /// Loads the XAML, whose named buttons call the view model methods with the same names.
        /// </summary>
        public GenericDialogView()
        {
            InitializeComponent();
        }
    }
}
