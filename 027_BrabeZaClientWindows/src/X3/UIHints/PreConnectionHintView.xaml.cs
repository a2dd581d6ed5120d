/*
 * Hosts the hint view shown before a connection; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.UIHints
{
    public partial class PreConnectionHintView : UserControl
    {
        public PreConnectionHintView()
        {
            InitializeComponent();
        }
    }
}
