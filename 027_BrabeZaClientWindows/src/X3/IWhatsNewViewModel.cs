/*
 * A Caliburn.Micro screen contract with a settable IsEnabled flag and a Close action.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3
{
	public interface IWhatsNewViewModel : IScreen
	{
		bool IsEnabled { get; set; }

		void Close();

	}
}
