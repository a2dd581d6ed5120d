/*
 * Base for sub-state view models whose transitions run on their parent, which must be an IScreen
 * or the cast throws.
 */
using Common.Logging;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3
{
	internal class DisposableScreen : Screen
	{
		public DisposableScreen()
		{
		}
	}

	public class StateSubViewModelBase : StateWithDefaultTransitionViewModel
	{
		public StateSubViewModelBase()
		{
		}

		protected override IScreen ExecutionTarget
		{
			get { return (IScreen)Parent; }
		}
	}
}
