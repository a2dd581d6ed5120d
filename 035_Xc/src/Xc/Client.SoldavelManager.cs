/*
 * Creates the Soldavel manager on first read and returns that same instance afterwards.
 */
using XcImpl;

namespace Xc {
public partial class Client : IClient {

	public Xc.Soldavel.IManager SoldavelManager {
		get {
			if (soldavelManager == null) {
				soldavelManager = Xc.Soldavel.Manager.New(impl);
			}
			return soldavelManager;
		}
	}

}

}
