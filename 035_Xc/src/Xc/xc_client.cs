/*
 * Wraps the native auto-update record and defines the small result and event-argument types the
 * client uses. ApiResult turns a native reason into a nullable Error, and the socket argument
 * classes carry a handled flag back to the client's socket callbacks.
 */
using System;

using XcImpl;
using xvclient = XcImpl.xvclient;

namespace Xc {
public partial class AutoUpdate: IAutoUpdate {

	internal XcAutoUpdateT impl;

	/// <summary>
	/// Owns the copied native record, which the finalizer deletes.
	/// </summary>
	private AutoUpdate(XcAutoUpdateT _impl) {
		this.impl = _impl;
	}

	protected AutoUpdate(IntPtr _impl) {
		this.impl = new ImplShim(_impl);
		// The pointer is borrowed, so the finalizer must not delete it.
		GC.SuppressFinalize(this);
	}

	~AutoUpdate() {
		XcImpl.auto_update.XcAutoUpdateDelete(this.impl);
	}

	internal static AutoUpdate New(XcClient client)  {
		XcAutoUpdateT impl = XcImpl.client.XcClientCopyAutoUpdate(client);
		// A null copy from the native side gives null rather than a wrapper.
		if (impl == null) return null;
		return new AutoUpdate(impl);
	}

	internal static AutoUpdate NewFromConstImpl(IntPtr impl) {
		return new AutoUpdate(impl);
	}

	// MARK: Implementation Members

	public String Version {
		get { return XcImpl.auto_update.XcAutoUpdateGetVersion(this.impl); }
	}

	public String InstallerUrl {
		get { return XcImpl.auto_update.XcAutoUpdateGetInstallerUrl(this.impl); }
	}

	public UInt64 InstallerSize {
		get { return XcImpl.auto_update.XcAutoUpdateGetInstallerSize(this.impl); }
	}

}



public class ApiResult<T> {
	public Reason? Error {
		get; set;
	}
	public T Result {
		get; set;
	}

	internal ApiResult(XcClientReason impl_reason) : this(impl_reason, default(T)) {
	}

	internal ApiResult(XcClientReason impl_reason, T result) : this((Reason)impl_reason, result) {
	}

	/// <summary>
	/// Reason.None becomes a null Error and any other value is kept, e.g. a failure Reason with a
	/// null result gives Error set and Result null.
	/// </summary>
	public ApiResult(Reason reason, T result) {
		this.Error = null;
		if (reason != Reason.None) {
			this.Error = reason;
		}
		this.Result = result;
	}
}

public static class NetworkTypeMethods {
	public static String GetString(this NetworkType type) {
		return XcImpl.network_type.XcNetworkTypeToString((XcNetworkType)type);
	}
}

public class SocketCreateArgs {
	public SocketCreateArgs(int socket, SocketType socketType) {
		this.Socket = socket;
		this.SocketType = socketType;
	}
	public int Socket { get; }
	public SocketType SocketType { get; }
	/// <summary>
	/// Starts false; socket subscribers set it to report that they took care of the socket.
	/// </summary>
	public bool IsHandled { get; set; }
}

public class SocketCloseArgs {
	public SocketCloseArgs(int socket) {
		this.Socket = socket;
	}
	public int Socket { get; }
	public bool IsHandled { get; set; }
}

public class ApiRefreshSchedule : XcApiRefreshSchedule {
	public unsafe ApiRefreshSchedule() {
		// Zeroes the native struct so every schedule field starts at zero.
		Memory.Zero(__Instance, (IntPtr)sizeof(XcApiRefreshSchedule.__Internal));
	}
}

}
