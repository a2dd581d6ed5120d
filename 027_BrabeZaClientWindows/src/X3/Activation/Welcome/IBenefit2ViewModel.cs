using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation.Welcome
{
    /// <summary>
    /// The members of Benefit2ViewModel that its callers use through the container.
    /// </summary>
    public interface IBenefit2ViewModel : IScreen
    {
    }
}
