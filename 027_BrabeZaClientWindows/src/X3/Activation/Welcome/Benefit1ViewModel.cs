/*
 * An empty Caliburn.Micro screen used as the first welcome page.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation.Welcome
{
    public class Benefit1ViewModel : Screen, IBenefit1ViewModel
    {
    }
}
