/*
 * Declares the dialog surface: showing view-model-driven or parameterised generic dialogs, picking
 * files to save or open, and closing or querying open dialogs.
 */
using System.Windows;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.Managers
{
    public interface IDialogService
    {
        /// <summary>
        /// The type constraint limits these dialogs to IGenericDialogViewModelBase view models, the
        /// same type CloseDialog accepts.
        /// </summary>
        bool? ShowGenericDialog<T>(T dialog)
            where T : IGenericDialogViewModelBase;

        (MessageBoxResult, bool?) ShowGenericDialog(GenericDialogParams customDialogParams);

        string ShowSaveFileDialog(string filter, string defaultFileName = null);
        string ShowOpenFileDialog(string initialDirectory, string title, string filter);

        void CloseAnyOpenedDialog();
        void CloseDialog(IGenericDialogViewModelBase genericDialogViewModel);
        bool IsThereAnyOpenDialog();
    }
}
