using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.SetUpOtherDevices
{
    /// <summary>
    /// The members of SetUpOtherDevicesFailureViewModel that its callers use through the container.
    /// </summary>
    public interface ISetUpOtherDevicesFailureViewModel : IScreen
    {
    }
}
