using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation.Welcome
{
    /// <summary>
    /// The members of Benefit2ViewModel, as its callers use them.
    /// </summary>
    public interface IBenefit2ViewModel : IScreen
    {
    }
}
