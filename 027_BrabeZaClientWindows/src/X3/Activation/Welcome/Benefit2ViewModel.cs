/*
 * An empty Caliburn.Micro screen used as the second welcome page.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation.Welcome
{
    public class Benefit2ViewModel : Screen, IBenefit2ViewModel
    {
    }
}
