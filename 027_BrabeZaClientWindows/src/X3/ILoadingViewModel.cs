using Caliburn.Micro;
using BrabeZa.Client.Utils;
using log4net;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// The members of LoadingViewModel that its callers use through the container.
    /// </summary>
    public interface ILoadingViewModel : IScreen
    {
    }
}
