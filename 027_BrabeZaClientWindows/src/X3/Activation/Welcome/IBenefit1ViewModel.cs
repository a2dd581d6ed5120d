using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation.Welcome
{
    /// <summary>
    /// The members of Benefit1ViewModel, as its callers use them.
    /// </summary>
    public interface IBenefit1ViewModel : IScreen
    {
    }
}
