/*
 * Final setup screen: copies the access code to the clipboard on request and closes to finish
 * setup.
 */
using System.Windows;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Summary
{
    public class SummaryViewModel : Screen, ISummaryViewModel
    {
        public string AccessCode { get; set; }

        public void Continue()
        {
            this.TryClose();
        }

        public void CopyAccessCode()
        {
            Clipboard.SetText(AccessCode);
        }
    }
}
