/*
 * Window for choosing apps for split tunneling. It has a titled app list, a select-all toggle,
 * TryAddNewApplication returning a bool, and Save and Cancel.
 */
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.Windows;
using Caliburn.Micro;
using System.Collections.ObjectModel;

namespace BrabeZa.Client.Windows.X3
{
    public interface ISplitTunnelingAppsPickerViewModel : IScreen, IDetectActiveWindow
    {
        string TitleText { get; }
        ObservableCollection<SplitTunnelingAppDetails> AppsList { get; }
        bool SelectAll { get; set; }
        bool TryAddNewApplication();
        void Save();
        void Cancel();
    }
}
