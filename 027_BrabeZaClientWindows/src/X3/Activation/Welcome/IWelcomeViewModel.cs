/*
 * A Caliburn.Micro conductor contract that exposes its screens, the active index, and Previous,
 * Next and Finish navigation.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation.Welcome
{
	public interface IWelcomeViewModel : IConductor, IHaveActiveItem
	{
		IObservableCollection<IScreen> Items { get; }

		int ActiveIndex { get; }

		bool HasNavigation { get; }

		void Previous();

		void Next();

		void Finish();
	}
}
