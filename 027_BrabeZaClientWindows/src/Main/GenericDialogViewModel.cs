/*
 * Screen model for the generic dialog that keeps its settings in Params and closes with true from
 * OkButton or false from CancelButton through TryClose.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;

namespace BrabeZa.Client.Windows.Main
{
    public class GenericDialogViewModel : DetectActiveWindowScreen
    {
        public GenericDialogParams Params { get; set; }

        public GenericDialogViewModel(IWindowIdleDetector windowIdleDetector) : base(windowIdleDetector) { }

        public void OkButton()
        {
            this.TryClose(true);
        }

        public void CancelButton()
        {
            this.TryClose(false);
        }
    }
}
