using XcImpl;

namespace Xc {
// Adding to a different partial class file just to keep things cleaner
public partial class Client : IClient {

	public ILatestApp LatestApp {
		// A new snapshot on every read.
		get { return Xc.LatestApp.New(impl); }
	}
}

}
