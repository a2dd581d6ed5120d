/*
 * Code-behind for the main shell window. It loads its XAML, re-measures layout whenever the window
 * state changes, and forces software rendering once the native window source exists.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
 

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// Interaction logic for ShellView.xaml
    /// </summary>
    public partial class ShellView : Window
    {
        public ShellView()
        {
            InitializeComponent();
        }
         
        protected override void OnStateChanged(System.EventArgs e)
        {
            base.OnStateChanged(e);
            InvalidateMeasure();
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            // The HwndSource exists only after the native window is created, which is why this
            // runs here. The null check covers a source that is not an HwndSource.
            var source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                source.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
            }

            base.OnSourceInitialized(e);
        }
    }
}
