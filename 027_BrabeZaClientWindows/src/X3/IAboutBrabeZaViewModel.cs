using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Properties;

namespace BrabeZa.Client.Windows.X3
{
    public interface IAboutBrabeZaViewModel : IScreen, IDetectActiveWindow
    {
        string WindowTitle { get; }
        string VersionInfo { get; }
        bool IsAcknowledgementVisible { get; }
        string CopyrightYears { get; }
        /// <summary>
        /// Whether the view shows a scroll bar, exposed here so the view can bind to it.
        /// </summary>
        bool IsScrollBarVisible { get; }

    }
}
