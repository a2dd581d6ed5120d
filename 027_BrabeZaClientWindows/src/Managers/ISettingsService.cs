using System;
using System.Collections.Generic;

namespace BrabeZa.Client.Windows.Managers
{
	/// <summary>
	/// Stores and upgrades user preferences that persist across client runs.
	/// </summary>
	public interface ISettingsService
	{
		/// <summary>
		/// The current VPN client version (embedded in Assembly).
		/// </summary>
		Version CurrentVersion { get; }

		/// <summary>
		/// Identifier of the user for crash reporting.
		/// </summary>
		string CrashUserId { get; set; }

		/// <summary>
		/// Track which version of the VPN client the user had last run. To detect client upgrades
		/// </summary>
		Version LastRunVersion { get; set; }

		/// <summary>
		/// Track which version of the VPN client the user activated last.
		/// </summary>
		Version LastActivatedVersion { get; set; }

		/// <summary>
		/// Track if the user has already been told about the browser extension.
		/// </summary>
		bool IsBrowserExtensionNotificationClosed { get; set; }

		/// <summary>
		/// Track if the pre connection tip has been shown to the user.
		/// </summary>
		bool HasPreConnectionHintBeenShown { get; set; }

		/// <summary>
		/// Track if the post connection tip has been shown to the user.
		/// </summary>
		bool HasPostConnectionHintBeenShown { get; set; }

		/// <summary>
		/// Ordered elements of vpn session duration
		/// </summary>
		IReadOnlyCollection<string> ConnectionTimeInfo { get; set; }

		/// <summary>
		/// This is the current language in which VPN client is being displayed
		/// </summary>
		string CurrentLanguage { get; set; }

		/// <summary>
		/// Track if the user had seen the weak protocol message.
		/// </summary>
		bool DidUserSeeTheWeakProtocolMessage { get; set; }

		/// <summary>
		/// Track if the user had launched the app for a countable times before promoting the browser extension
		/// </summary>
		int TimesToLaunchBeforeBrowserPromo { get; set; }

		/// <summary>
		/// Track if the trial user have activated a real account
		/// </summary>
		bool DidUserActivatedFreeTrialAccount { get; set; }

		/// <summary>
		/// Is running on an OEM computer.
		/// </summary>
		bool IsOemMachine { get; set; }

		/// <summary>
		/// Is this machine the oem that originally supplied BrabeZa
		/// </summary>
		bool IsOriginalOemMachine { get; set; }

		/// <summary>
		/// The manufacturer of the OEM machine (if any)
		/// </summary>
		string OemManufacturer { get; set; }

		/// <summary>
		/// Track if the shortcut hint has been shown to the user.
		/// </summary>
		bool HasShortcutsHintBeenShown { get; set; }

		/// <summary>
		/// Indicates if an OEM machine user has opted out of taking a free subscription
		/// </summary>
		bool IsOemCanceled { get; set; }

		/// <summary>
		/// Copy settings from an older version
		/// </summary>
		void Upgrade();
	}
}
