/*
 * Submits speed test results and builds managed endpoint lists for all servers, for one continent,
 * or for the recommended set. Each list builder converts the native list and deletes it in
 * finally, so the native list is freed even when conversion throws.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using XcImpl;

namespace Xc {

// Adding to different partial class file just to factor out a bit
public partial class Client : IClient {
	
	/// <summary>
	/// The length passed is the UTF-8 byte count, not the character count: "é" is one char but two
	/// bytes.
	/// </summary>
	public async Task<Reason?> SubmitSpeedTestResultAsync(string testResult) {
		var t = new TaskCompletionSourceWithAsyncDelegate<Reason?, XcClientSubmitSpeedTestCbT>();

		// A null testResult throws ArgumentNullException here, before the native call.
		XcImpl.client.XcClientSubmitSpeedTestResult(impl, testResult, System.Text.Encoding.UTF8.GetByteCount(testResult), IntPtr.Zero, t.WithDelegate(
		(IntPtr _, XcClientReason impl_reason) => {
			try {
				var reason = (Reason)impl_reason;
				// As in the other calls, success gives null and failure gives the Reason.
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
	
	public List<ISpeedTestEndpoint> GenerateSpeedTestEndpointsForAll() {
		XcSpeedTestEndpointList endpointList = XcImpl.client.XcClientGenerateSpeedTestEndpointsForAll(impl);
		try {
			return SpeedTestEndpoint.NewList(endpointList);
		} finally {
			XcImpl.speed_test_endpoint_list.XcSpeedTestEndpointListDelete(endpointList);
		}
	}
	
	public List<ISpeedTestEndpoint> GenerateSpeedTestEndpointsForContinent(IContinent continent) {
		// continent must be the library's Continent type, or the cast throws before any native
		// call.
		XcSpeedTestEndpointList endpointList = XcImpl.client.XcClientGenerateSpeedTestEndpointsForContinent(impl, ((Continent)(continent)).impl);
		try {
			return SpeedTestEndpoint.NewList(endpointList);
		} finally {
			XcImpl.speed_test_endpoint_list.XcSpeedTestEndpointListDelete(endpointList);
		}
	}
	
	public List<ISpeedTestEndpoint> GenerateSpeedTestEndpointsForRecommended() {
		XcSpeedTestEndpointList endpointList = XcImpl.client.XcClientGenerateSpeedTestEndpointsForRecommended(impl);
		try {
			return SpeedTestEndpoint.NewList(endpointList);
		} finally {
			XcImpl.speed_test_endpoint_list.XcSpeedTestEndpointListDelete(endpointList);
		}
	}
}

}
