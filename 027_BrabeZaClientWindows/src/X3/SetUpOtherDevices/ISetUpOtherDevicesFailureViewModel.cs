using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.SetUpOtherDevices
{
    /// <summary>
    /// The members of SetUpOtherDevicesFailureViewModel, as its callers use them.
    /// </summary>
    public interface ISetUpOtherDevicesFailureViewModel : IGenericDialogViewModelBase
    {
    }
}
