using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation.Welcome
{
    /// <summary>
    /// The members of Benefit1ViewModel that its callers use through the container.
    /// </summary>
    public interface IBenefit1ViewModel : IScreen
    {
    }
}
