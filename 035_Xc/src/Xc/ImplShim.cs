/*
 * Gives each native-backed wrapper class its own nested ImplShim subclass of the generated handle
 * type for that class. Each generated type takes a void* in its constructor. ImplShim adds an
 * internal constructor that accepts an IntPtr and casts it to void*, so managed code can build a
 * handle from a plain pointer without touching unsafe types. Every shim follows the same two-line
 * pattern, and only the base type changes.
 */
using System;

namespace Xc {

// ImplShim wraps a pointer that the native library hands over (to a callback, or to the
// protected constructors) in the generated wrapper type, through its protected constructor.

public partial class Client {
	protected unsafe class ImplShim : XcImpl.XcClient {
		/// <summary>
		/// The explicit (void*) cast keeps the pointer value as it is. It needs the unsafe modifier
		/// on the class.
		/// </summary>
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class ConnStatus {
	protected unsafe class ImplShim : XcImpl.XcConnStatus {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class AutoUpdate {
	protected unsafe class ImplShim : XcImpl.XcAutoUpdateT {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class Credentials {
	protected unsafe class ImplShim : XcImpl.XcCredentials {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class VpnRoot {
	protected unsafe class ImplShim : XcImpl.XcVpnRoot {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class Continent {
	protected unsafe class ImplShim : XcImpl.XcContinent {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class Country {
	protected unsafe class ImplShim : XcImpl.XcCountry {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class Location {
	protected unsafe class ImplShim : XcImpl.XcLocation {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class PlaceList {
	/// <summary>
	/// The base type here is the Ref-suffixed generated type, XcPlaceListRef, not a type named
	/// after PlaceList.
	/// </summary>
	protected unsafe class ImplShim : XcImpl.XcPlaceListRef {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class VpnEndpoint {
	protected unsafe class ImplShim : XcImpl.XcVpnEndpoint {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class VpnEndpointCredentials {
	protected unsafe class ImplShim : XcImpl.XcVpnEndpointCredentials {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class SpeedTestEndpoint {
	protected unsafe class ImplShim : XcImpl.XcSpeedTestEndpoint {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class InAppMessage {
	protected unsafe class ImplShim : XcImpl.XcInAppMessage {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class LatestApp {
	protected unsafe class ImplShim : XcImpl.XcLatestApp {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class Subscription {
	protected unsafe class ImplShim : XcImpl.XcSubscription {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class VpnSession {
	protected unsafe class ImplShim : XcImpl.XcVpnSession {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class WebSignInRequest {
	/// <summary>
	/// This shim likewise derives from the Ref-suffixed XcWebSignInRequestRef.
	/// </summary>
	protected unsafe class ImplShim : XcImpl.XcWebSignInRequestRef {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class WebSignInToken {
	protected unsafe class ImplShim : XcImpl.XcWebSignInToken {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

public partial class ActivationRequest {
	/// <summary>
	/// ActivationRequest's protected IntPtr constructor and NewFromConstImpl build their handle
	/// through this shim. The finalizer then deletes that handle in the same way as handles the
	/// class created itself.
	/// </summary>
	protected unsafe class ImplShim : XcImpl.XcActivationRequestRef {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

}

namespace Xc.Soldavel {

public partial class Manager {
	/// <summary>
	/// This is the same pattern for Manager in the Xc.Soldavel namespace, whose generated base type
	/// is XcSoldavelMgrT.
	/// </summary>
	protected unsafe class ImplShim : XcImpl.XcSoldavelMgrT {
		internal ImplShim(IntPtr _impl) : base((void*)_impl) {}
	}
}

}
