using XcImpl;

namespace Xc {
// Adding to a different partial class file just to keep things cleaner
public partial class Client : IClient {
		
	public ISubscription Subscription {
		// A new snapshot on every read.
		get { return Xc.Subscription.New(impl); }
	}

}

}
