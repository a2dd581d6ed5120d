/*
 * Host-wide adapter operations: listing adapters, flushing DNS and NetBIOS caches, and setting
 * interface metrics.
 */
using System.Collections.Generic;
namespace BrabeZa.EngineUtils
{
	public interface INetworkAdaptersHelper
	{
		IEnumerable<INetworkAdapter> GetAdapters();
		void FlushDnsResolverCache();
		void FlushNetBiosCache();
		void FixInterfaceMetric();
	}
}
