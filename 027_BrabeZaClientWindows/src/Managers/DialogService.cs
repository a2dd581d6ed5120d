using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Microsoft.Win32;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;

namespace BrabeZa.Client.Windows.Managers
{
    /// <summary>
    /// Shows the modal dialogs through the window manager and keeps track of the open ones, so
    /// they can all be closed at once (e.g. when the main window hides). A dialog whose answer the
    /// user asked to remember is not shown again; the remembered answer is returned instead.
    /// </summary>
    public class DialogService : IDialogService
    {
        private readonly IWindowManager _windowManager;
        private readonly IWindowIdleDetector _windowIdleDetector;
        private readonly List<IScreen> _openDialogs = new List<IScreen>();

        public DialogService(IWindowManager windowManager, IWindowIdleDetector windowIdleDetector)
        {
            _windowManager = windowManager;
            _windowIdleDetector = windowIdleDetector;
        }

        public bool? ShowGenericDialog<T>(T dialog) where T : IGenericDialogViewModelBase
        {
            return dialog.GetSavedResult() ?? ShowTracked(dialog);
        }

        /// <summary>
        /// OK when the user confirmed, Cancel otherwise (closing the window included); the second
        /// value is the "don't show again" choice when that box is shown, else null.
        /// </summary>
        public (MessageBoxResult, bool?) ShowGenericDialog(GenericDialogParams customDialogParams)
        {
            var dialog = new GenericDialogViewModel(_windowIdleDetector) { Params = customDialogParams };
            var result = ShowTracked(dialog) == true ? MessageBoxResult.OK : MessageBoxResult.Cancel;
            return (result, customDialogParams.IsDontShowAgainVisible ? customDialogParams.DontShowAgainValue : (bool?)null);
        }

        public string ShowSaveFileDialog(string filter, string defaultFileName = null)
        {
            var dialog = new SaveFileDialog { Filter = filter, FileName = defaultFileName ?? string.Empty };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public string ShowOpenFileDialog(string initialDirectory, string title, string filter)
        {
            var dialog = new OpenFileDialog { InitialDirectory = initialDirectory, Title = title, Filter = filter };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public void CloseAnyOpenedDialog()
        {
            foreach (var dialog in _openDialogs.ToList())
            {
                dialog.TryClose(false);
            }
        }

        public void CloseDialog(IGenericDialogViewModelBase genericDialogViewModel)
        {
            if (_openDialogs.Contains(genericDialogViewModel))
            {
                genericDialogViewModel.TryClose(false);
            }
        }

        public bool IsThereAnyOpenDialog()
        {
            return _openDialogs.Any();
        }

        private bool? ShowTracked(IScreen dialog)
        {
            _openDialogs.Add(dialog);
            try
            {
                return _windowManager.ShowDialog(dialog);
            }
            finally
            {
                _openDialogs.Remove(dialog);
            }
        }
    }
}
