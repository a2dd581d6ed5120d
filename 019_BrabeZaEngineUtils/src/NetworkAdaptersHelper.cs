/*
 * Carries out system-level network changes: it lists adapters from WMI, flushes the DNS resolver
 * and NetBIOS caches, and runs netsh to set interface metrics, TCP auto-tuning and heuristics.
 * Most commands are started through ShellTools with full paths under the system directory.
 * FixInterfaceMetric instead starts netsh itself and waits for each call. The Windows version
 * checks choose the heuristics setting in UnfixHeuristics, and the adapter toggles go through the
 * WMI service.
 */
using Common.Logging;
using BrabeZa.Utils;
using BrabeZa.Utils.Services.Wmi;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace BrabeZa.EngineUtils
{
	public class NetworkAdaptersHelper : INetworkAdaptersHelper
	{
		private static readonly ILog Log = LogManager.GetLogger<NetworkAdaptersHelper>();
		private readonly IWmiService _wmi;

		public NetworkAdaptersHelper(IWmiService wmi)
		{
			_wmi = wmi;
		}

		public IEnumerable<INetworkAdapter> GetAdapters()
		{
			// The WMI result is materialized once, but Select runs lazily, so each enumeration of
			// the returned sequence creates new NetworkAdapter objects; callers that compare by
			// reference must call ToList themselves.
			return _wmi.GetAdapters().ToList().Select(x => new NetworkAdapter(x));
		}

		public void FlushDnsResolverCache()
		{
			ShellTools.Run(Path.Combine(Environment.SystemDirectory, "ipconfig.exe"), "/flushdns");
		}

		public void FlushNetBiosCache()
		{
			// Needs elevation/admin rights; and runs in sysnative in a 32-bit app (need to work around that WOW quirk on 64-bit)
			var nbtstat = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\sysnative", "nbtstat.exe");

			// The sysnative alias exists only for 32-bit processes on 64-bit Windows; when nothing
			// is found at this path, the flush is skipped with a warning.
			if (!File.Exists(nbtstat))
			{
				Log.Warn("nbtstat.exe not found. Failing silently");
				return;
			}

			Log.Trace("Flushing NetBIOS cache");

			var ret = ShellTools.Run(nbtstat, " -R");

			if (!ret.StdOut.IsNullOrEmpty())
			{
				Log.Trace("nbtstat -R returned with message: " + ret.StdOut);
			}
		}

		/// <summary>
		/// Sets a lower metric (5) on tapbrabeza than on tap0901 (6) so the former is preferred
		/// when both exist.
		/// </summary>
		public void FixInterfaceMetric()
		{
			// Adapters are picked by WMI ServiceName, so both drivers get their metric in one
			// call.
			var xvAdapters = GetAdapters().Where(adapter => adapter.Data.ServiceName == "tapbrabeza" || adapter.Data.ServiceName == "tap0901").ToList();

			if (!xvAdapters.Any())
			{
				Log.Error("Unable to find the tapbrabeza interface");
				return;
			}

			foreach (var xvAdapter in xvAdapters)
			{
				var metric = xvAdapter.Data.ServiceName == "tapbrabeza"
					? " metric=5"
					: " metric=6";
				var setMetricProcess = new Process { StartInfo = { FileName = "netsh" } };
				// For example, interface index 12 on tapbrabeza gives "int ip set interface 12
				// metric=5".
				setMetricProcess.StartInfo.Arguments = "int ip set interface " + xvAdapter.Data.InterfaceIndex + metric;
				setMetricProcess.StartInfo.UseShellExecute = false;
				setMetricProcess.StartInfo.RedirectStandardOutput = true;
				setMetricProcess.Start();
				setMetricProcess.WaitForExit();
			}
		}

		public void FixAutoTuning()
		{
			ShellTools.Run(Path.Combine(Environment.SystemDirectory, "netsh.exe"), "int tcp set global autotuninglevel=normal");
		}

		public void FixHeuristics()
		{
			ShellTools.Run(Path.Combine(Environment.SystemDirectory, "netsh.exe"), "int tcp set heuristics disabled");
		}

		public void UnfixHeuristics()
		{
			var exe = Path.Combine(Environment.SystemDirectory, "netsh.exe");

			// Windows 7 and 8 get heuristics enabled; every other version gets them disabled, the
			// same as FixHeuristics.
			if (IsWindows7() || IsWindows8())
			{
				ShellTools.Run(exe, "int tcp set heuristics enabled");
			}
			else
			{
				ShellTools.Run(exe, "int tcp set heuristics disabled");
			}
		}

		public void EnableAdapter()
		{
			_wmi.ToggleAdapter("tapbrabeza", true);
		}

		public void DisableAdapter()
		{
			_wmi.ToggleAdapter("tapbrabeza", false);
		}

		/// <summary>
		/// Each check compares the Environment.OSVersion major and minor numbers: 6.1, 6.2, 6.3 and
		/// 10.0 in turn.
		/// </summary>
		public static bool IsWindows7()
		{
			var osv = Environment.OSVersion.Version;
			return osv.Major == 6 && osv.Minor == 1;
		}

		public static bool IsWindows8()
		{
			var osv = Environment.OSVersion.Version;
			return osv.Major == 6 && osv.Minor == 2;
		}

		public static bool IsWindows81()
		{
			var osv = Environment.OSVersion.Version;
			return osv.Major == 6 && osv.Minor == 3;
		}

		public static bool IsWindows10()
		{
			var osv = Environment.OSVersion.Version;
			return osv.Major == 10 && osv.Minor == 0;
		}
	}


}
