using Caliburn.Micro;
using BrabeZa.Client.Utils;
using log4net;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// The members of LoadingViewModel, as its callers use them.
    /// </summary>
    public interface ILoadingViewModel : IScreen
    {
    }
}
