/*
 * Declares a WPF UserControl whose constructor runs no code of its own.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public partial class ForcedSignoutErrorView : UserControl
    {
        public ForcedSignoutErrorView()
        {
        }
    }
}
