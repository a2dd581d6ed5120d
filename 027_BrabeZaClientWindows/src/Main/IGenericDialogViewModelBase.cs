using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.Main
{
    /// <summary>
    /// The members of GenericDialogViewModelBase, as its callers use them.
    /// </summary>
    public interface IGenericDialogViewModelBase : IScreen
    {
        bool SaveResult { get; set; }
        bool? GetSavedResult();
        void Confirm();
        void Cancel();
    }
}
