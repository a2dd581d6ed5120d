using Common.Logging;
using BrabeZa.Utils.Persistance;
using System;
using System.Collections.Generic;
using BrabeZa.Utils;
using System.Linq;

namespace BrabeZa.EngineUtils
{
	public class DnsLeakGuard
	{

		private static readonly ILog Log = LogManager.GetLogger<DnsLeakGuard>();
		private readonly INetworkAdaptersHelper _helper;
		/// <summary>
		/// Written to every target adapter, and also used as a marker: an adapter already showing
		/// exactly this list was enforced earlier.
		/// </summary>
		private readonly string[] _invalidDns = new[] { "0.0.0.0" };
		private readonly ITypedStorage _storage;

		public DnsLeakGuard(INetworkAdaptersHelper helper, ITypedStorage storage)
		{
			_helper = helper;
			_storage = storage;
		}

		public class DnsSettingsDump
		{
			public string AdapterGuid { get; set; }
			public DnsServersConfig Data { get; set; }
		}

		public bool EnforceDns(string vpnAdapterId)
		{
			var count = 0;
			try
			{
				var all = _helper.GetAdapters().ToList();
				// The id may be the adapter GUID, its description or its interface index as text,
				// e.g. "17".
				var xvAdapter = all.FirstOrDefault(x => x.Data.SettingID == vpnAdapterId || x.Data.Description == vpnAdapterId || x.Data.InterfaceIndex.ToString() == vpnAdapterId);

				// Annoying fallback for IKEv2 because the Configuration API does not provide either the GUID, nor the correct Description
				if (xvAdapter == null)
				{
					xvAdapter = new InterfaceAlias(vpnAdapterId);
				}

				// Reference comparison, which works because xvAdapter came from this same
				// materialized list; an InterfaceAlias fallback is never in the list and so
				// excludes nothing.
				var targetAdapters = all.Where(ShouldConsiderAdapter).Where(x => x != xvAdapter).ToArray();
				// Earlier dump keyed by GUID; a missing or unreadable dump gives an empty
				// dictionary.
				var existing = (LoadDnsDump() ?? new DnsSettingsDump[0]).Where(x => x != null && x.AdapterGuid != null).ToDictionary(x => x.AdapterGuid);
				var q = new List<DnsSettingsDump>(targetAdapters.Length);

				Log.Info(h => h.Invoke("EnforceDns: Enforcing the DNS from VPN adapter {1} to the adapters: {0}", targetAdapters.ToJsonDump(), xvAdapter.ToJsonDump()));
				var xvDns = xvAdapter.GetCurrentDnsServers();

				Log.Debug(h => h.Invoke("EnforceDns: Will set adapters to {0}", xvDns.ToJsonDump()));

				foreach (var adapter in targetAdapters)
				{
					try
					{
						var yy = new DnsSettingsDump
						{
							AdapterGuid = adapter.Data.SettingID,
							Data = adapter.GetDnsServerConfig()
						};

						// The original was read just above, before this write, so the dump holds
						// pre-enforcement values.
						adapter.SetDnsServerConfig(new DnsServersConfig { DnsServers = _invalidDns });

						// The dump will be already set and equal to this if we've enforced DNS before already.
						if (yy.Data.DnsServers.SequenceEqual(_invalidDns))
						{
							// Reuse the original saved last time; if none exists, TryGetValue sets
							// yy to null and the adapter is left out of the new dump.
							existing.TryGetValue(yy.AdapterGuid, out yy);
						}

						if (yy != null)
						{
							q.Add(yy);
						}

						count++;
					}
					catch (Exception e)
					{
						Log.Warn(h => h.Invoke(
							"EnforceDns: failed to enforce DNS on adapter {0} ({1} IF#{2}). Will not attempt to restore this adapter.",
							adapter.Data.Caption,
							adapter.Data.SettingID,
							adapter.Data.InterfaceIndex), e);
					}
				}

				_helper.FlushDnsResolverCache();
				FlushNetBiosCache();
				// Replaces the whole dump with only the entries gathered in this pass.
				_storage.Save("dnsdump", q.ToArray());
			}
			catch (Exception e)
			{
				Log.Error(h => h.Invoke("Unexpected error"), e);
				throw;
			}

			// True when at least one adapter was switched; with no target adapters, or all of them
			// failing, the result is false.
			return count > 0;
		}

		void FlushNetBiosCache()
		{
			try
			{
				_helper.FlushNetBiosCache();
			}
			catch (Exception ex)
			{
				// Logged and swallowed, so a NetBIOS flush problem never aborts enforcing or
				// restoring.
				Log.Error("Error flushing NetBIOS cache: " + ex.Message);

			}
		}

		private DnsSettingsDump[] LoadDnsDump()
		{
			try
			{
				// Any load error comes back as null, which callers treat the same as no dump.
				return _storage.Load<DnsSettingsDump[]>("dnsdump");
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static bool ShouldConsiderAdapter(INetworkAdapter x)
		{
			// We don't have any valid use cases where we would need to work with disabled adapters;
			// and there are potentially a couple of such adapters in various configurations, so let's narrow down the scope
			return x.Data.IPEnabled;
		}

		/// <summary>
		/// Reapplies saved settings; the dump is cleared only if no adapter threw or was disabled, so a
		/// failed restore can be retried.
		/// </summary>
		public void RestoreDns()
		{
			var dumps = LoadDnsDump();
			if (dumps != null && dumps.Length > 0)
			{
				var q = from y in dumps.Where(d => d != null)
						join x in _helper.GetAdapters() on y.AdapterGuid equals x.Data.SettingID into joined
						select new { x = joined.FirstOrDefault(), y };

				var error = false;
				foreach (var a in q)
				{
					try
					{
						// The group join yields one row per saved entry, with a null adapter when
						// no live adapter has that GUID; such rows don't set error, so they are
						// dropped when the dump is cleared.
						if (a.x == null)
						{
							Log.Warn(h => h.Invoke("RestoreDns: Cannot restore {0}: adapter not found", a.y.AdapterGuid));
							continue;
						}

						if (!ShouldConsiderAdapter(a.x))
						{
							Log.Warn(h => h.Invoke("RestoreDns: Cannot restore {0}: adapter disabled or excluded", a.x.Data.Description));
							error = true;
							continue;
						}

						if (a.y == null)
						{
							Log.Info(h => h.Invoke("RestoreDns: No data to restore for {0}", a.x.Data.Description));
							continue;
						}

						a.x.SetDnsServerConfig(a.y.Data);
					}
					catch (Exception e)
					{
						Log.Error(h => h.Invoke("RestoreDns: Failed to restore {0}", a.x.Data.Description), e);
						error = true;
					}
				}

				if (!error)
				{
					// Saving null clears the dump, so a later RestoreDns does nothing.
					_storage.Save<DnsSettingsDump[]>("dnsdump", null);
				}

				_helper.FlushDnsResolverCache();
				FlushNetBiosCache();
			}
			else
			{
				Log.Info(h => h.Invoke("RestoreDns: dump is null or empty. Not doing anything"));
			}
		}
	}
}
