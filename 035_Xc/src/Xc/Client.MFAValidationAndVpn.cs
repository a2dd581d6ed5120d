/*
 * Validates an MFA code asynchronously and builds managed VPN endpoint lists and roots from native
 * data. Each endpoint list is converted to a managed list and then deleted, with the delete in
 * finally so it also runs if conversion throws.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using XcImpl;

namespace Xc {

// Adding to different partial class file just to factor out a bit
public partial class Client : IClient {

	public async Task<Reason?> ValidateMFACodeAsync(string code) {
		var t = new TaskCompletionSourceWithAsyncDelegate<Reason?, XcClientValidateMfaCodeCb>();

		XcImpl.client.XcClientValidateMfaCode(impl, IntPtr.Zero, code,
		t.WithDelegate(
		(IntPtr _, XcClientReason impl_reason) => {
			try {
				var reason = (Reason)impl_reason;
				// The task yields null on success and the Reason otherwise, so callers test for
				// null rather than Reason.None.
				if (reason == Reason.None) {
					t.SetResult(null);
				} else {
					t.SetResult(reason);
				}
			} catch (Exception e) {
				t.SetException(e);
			}
		}));

		var r = await t.Task;
		return r;
	}

	public List<IVpnEndpoint> GenerateVpnEndpoints(IPlace p) {
		XcVpnEndpointList endpointList = XcImpl.client.XcClientGenerateVpnEndpoints(this.impl, p.PlaceId);
		try {
			return VpnEndpoint.NewList(endpointList);
		} finally {
			XcImpl.vpn_endpoint_list.XcVpnEndpointListDelete(endpointList);
		}
	}

	public List<IVpnEndpoint> GenerateDistinctVpnEndpoints(IPlace p) {
		XcVpnEndpointList endpointList = XcImpl.client.XcClientGenerateDistinctVpnEndpoints(this.impl, p.PlaceId);
		try {
			return VpnEndpoint.NewList(endpointList);
		} finally {
			XcImpl.vpn_endpoint_list.XcVpnEndpointListDelete(endpointList);
		}
	}

	public IVpnRoot VpnRoot {
		// VpnRoot passes false and VpnRootFull passes true to the same factory, which is called
		// again on every read.
		get { return Xc.VpnRoot.New(impl, false); }
	}

	public IVpnRoot VpnRootFull {
		get { return Xc.VpnRoot.New(impl, true); }
	}

	public IVpnSession CreateVpnSession() {
		return VpnSession.New(impl);
	}
}

}
