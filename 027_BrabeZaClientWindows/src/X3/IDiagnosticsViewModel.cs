/*
 * Diagnostics window that exposes its logs as one string and can save results or contact support.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Framework.Windows;

namespace BrabeZa.Client.Windows.X3
{
    public interface IDiagnosticsViewModel : IScreen, IDetectActiveWindow
    {
        string WindowTitle { get; }
        string Logs { get; }

        void DiagnosticsSaveResults();
        void DiagnosticsContactSupport();
    }
}
