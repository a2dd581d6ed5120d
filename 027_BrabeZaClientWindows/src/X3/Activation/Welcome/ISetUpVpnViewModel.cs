/*
 * Extends ISetupViewModelBase with one more action, BuyASubscription.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation.Welcome
{
	public interface ISetUpVpnViewModel : ISetupViewModelBase
	{
		void BuyASubscription();
	}
}
