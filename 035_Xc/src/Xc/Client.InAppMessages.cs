using System.Collections.Generic;

using XcImpl;

namespace Xc {
// Adding to a different partial class file just to keep things cleaner
public partial class Client : IClient {

	public List<IInAppMessage> InAppMessages {
		// Builds a new list on every read.
		get { return InAppMessage.NewList(impl); }
	}

}

}
