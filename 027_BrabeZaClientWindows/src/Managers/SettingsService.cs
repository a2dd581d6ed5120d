/*
 * Stores user preferences in the application's Settings.Default and saves them to disk as soon as
 * a setter runs. It also answers OEM questions by reading machine data lazily. The OEM flags are
 * cached in nullable fields: the first read asks WMI for the machine UUID and reads the XOem key
 * under HKLM, later reads return the cached value, and setters only change the cache.
 * IsOemCanceled is instead backed by the injected side storage, where an "OemTime" entry marks the
 * opt-out. Check deletes a per-user config file that fails to parse, and Upgrade migrates settings
 * from an older version once, guarded by UpdateRequired.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using BrabeZa.Client.Windows.Properties;
using BrabeZa.Utils.Persistance;
using Microsoft.Win32;
using Common.Logging;
using System.ComponentModel.Composition;


namespace BrabeZa.Client.Windows.Managers
{
	public class SettingsService : ISettingsService
	{
		private const string AppName = "BrabeZa";
		private const string AppExeName = "BrabeZa.exe";

		private readonly ITypedStorage _sideStorage;
		/// <summary>
		/// Null means the value has not been worked out yet, and the getter then computes and
		/// stores it.
		/// </summary>
		private bool? _isOemMachine;
		private bool? _isOriginalOemMachine;
		private string _oemManufacturer;
		private bool? _isOemCanceled;
		private static readonly ILog Log = LogManager.GetLogger<SettingsService>();

		/// <summary>
		/// The side storage is imported under the "PreferencesSideStorage" contract name and is
		/// used only for the "OemTime" entry.
		/// </summary>
		public SettingsService([Import("PreferencesSideStorage")] ITypedStorage sideStorage)
		{
			_sideStorage = sideStorage;
		}

		public static void Check()
		{
			try
			{
				// Opening a malformed per-user config throws ConfigurationErrorsException, whose
				// Filename names the broken file. That file is then deleted and the settings are
				// reloaded.
				ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
			}
			catch (ConfigurationErrorsException configEx)
			{
				File.Delete(configEx.Filename);
				Settings.Default.Reload();
			}
		}

		public Version CurrentVersion
		{
			get { return Assembly.GetExecutingAssembly().GetName().Version; }
		}

		public string CrashUserId
		{
			get { return Settings.Default.CrashUserId; }
			set
			{
				Settings.Default.CrashUserId = value;
				Settings.Default.Save();
			}
		}

		public Version LastRunVersion
		{
			get { return new Version(Settings.Default.LastRunVersion); }
			set
			{
				Settings.Default.LastRunVersion = value.ToString();
				Settings.Default.Save();
			}
		}

		public Version LastActivatedVersion
		{
			get { return new Version(Settings.Default.LastActivatedVersion); }
			set
			{
				Settings.Default.LastActivatedVersion = value.ToString();
				Settings.Default.Save();
			}
		}

		public bool IsBrowserExtensionNotificationClosed
		{
			get { return Settings.Default.IsBrowserExtensionNotificationClosed; }
			set
			{
				Settings.Default.IsBrowserExtensionNotificationClosed = value;
				Settings.Default.Save();
			}
		}

		public bool HasPreConnectionHintBeenShown
		{
			get { return Settings.Default.HasPreConnectionHintBeenShown; }
			set
			{
				// Writing the same value again returns early, so no needless Save is done.
				if (Settings.Default.HasPreConnectionHintBeenShown == value)
					return;
				Settings.Default.HasPreConnectionHintBeenShown = value;
				Settings.Default.Save();
			}
		}

		public bool HasPostConnectionHintBeenShown
		{
			get { return Settings.Default.HasPostConnectionHintBeenShown; }
			set
			{
				if (Settings.Default.HasPostConnectionHintBeenShown == value)
					return;
				Settings.Default.HasPostConnectionHintBeenShown = value;
				Settings.Default.Save();
			}
		}

		public bool HasShortcutsHintBeenShown
		{
			get { return Settings.Default.HasShortcutsHintBeenShown; }
			set
			{
				if (Settings.Default.HasShortcutsHintBeenShown == value)
					return;
				Settings.Default.HasShortcutsHintBeenShown = value;
				Settings.Default.Save();
			}
		}

		public IReadOnlyCollection<string> ConnectionTimeInfo
		{
			get
			{
				// A null stored collection gives an empty array. Otherwise the items are copied
				// into a new array, so callers never hold the live StringCollection.
				if (Settings.Default.ConnectionTimeInfo == null)
					return new string[0];

				var arr = new string[Settings.Default.ConnectionTimeInfo.Count];
				Settings.Default.ConnectionTimeInfo.CopyTo(arr, 0);
				return arr;
			}
			set
			{
				// The stored collection is replaced as a whole, and a null value makes ToArray
				// throw before anything is saved.
				var strings = new StringCollection();
				strings.AddRange(value.ToArray());
				Settings.Default.ConnectionTimeInfo = strings;
				Settings.Default.Save();
			}
		}

		public string CurrentLanguage
		{
			get { return Settings.Default.CurrentLanguage; }
			set
			{
				Settings.Default.CurrentLanguage = value;
				Settings.Default.Save();
			}
		}

		public bool DidUserSeeTheWeakProtocolMessage
		{
			get { return Settings.Default.DidUserSeeTheWeakProtocolMessage; }
			set
			{
				Settings.Default.DidUserSeeTheWeakProtocolMessage = value;
				Settings.Default.Save();
			}
		}

		public bool DidUserActivatedFreeTrialAccount
		{
			get { return Settings.Default.DidUserActivatedFreeTrialAccount; }
			set
			{
				Settings.Default.DidUserActivatedFreeTrialAccount = value;
				Settings.Default.Save();
			}
		}

		public int TimesToLaunchBeforeBrowserPromo
		{
			get { return Settings.Default.TimesToLaunchBeforeBrowserPromo; }
			set
			{
				Settings.Default.TimesToLaunchBeforeBrowserPromo = value;
				Settings.Default.Save();
			}
		}

		public bool IsOemMachine
		{
			// The first read runs GetOemMachine with no entry name, so it checks the registry
			// default value against the UUID hash. The setter only overrides the cache and
			// persists nothing.
			get { return _isOemMachine ?? (bool)(_isOemMachine = GetOemMachine() != null); }
			set { _isOemMachine = value; }
		}

		public bool IsOriginalOemMachine
		{
			// This is true when the XOem key has a "Time" value.
			get { return _isOriginalOemMachine ?? (bool)(_isOriginalOemMachine = GetOemMachine("Time") != null); }
			set { _isOriginalOemMachine = value; }
		}

		public string OemManufacturer
		{
			// A null result is not cached, so each read runs the WMI and registry lookup again
			// until a manufacturer is found.
			get { return _oemManufacturer ?? (_oemManufacturer = GetOemMachine("Manufacturer")); }
			set { _oemManufacturer = value; }
		}

		public bool IsOemCanceled
		{
			get { return _isOemCanceled ?? (bool)(_isOemCanceled = _sideStorage.Load<string>("OemTime") != null); }
			set
			{
				// Comparing the nullable cache with a bool lets a first write go through. If the
				// cache was never read (null) and the value is false, null differs from false, so
				// the delete still runs.
				if (_isOemCanceled == value)
					return;

				_isOemCanceled = value;
				if (_isOemCanceled == true)
				{
					// The current local time is stored in invariant-culture format, and only
					// whether the entry exists is read back.
					_sideStorage.Save(
						"OemTime",
						DateTime.Now.ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					_sideStorage.Delete<string>("OemTime");
				}
			}
		}

		/// <summary>
		/// With no entry name, it returns the key's default value as a string only if that value is
		/// an int equal to the UUID string's GetHashCode. With a name, it returns that value's text
		/// or null. Any exception is logged and gives null.
		/// </summary>
		private string GetOemMachine(string keyEntry = null)
		{
			try
			{
				var uuid = string.Empty;
				using (var searcher = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct"))
				using (var collection = searcher.Get())
				{
					// The Guid.Empty text is used when WMI returns no row or no UUID string.
					uuid = collection
						.Cast<ManagementBaseObject>()
						.FirstOrDefault()?["UUID"] as string
						   ?? Guid.Empty.ToString();
				}

				using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\XOem"))
				{
					if (keyEntry == null)
					{
						var value = key?.GetValue(null);
						return value is int && (int)value == uuid.GetHashCode()
							? value.ToString()
							: null;
					}
					return key?.GetValue(keyEntry)?.ToString();
				}
			}
			catch (Exception ex)
			{
				Log.Error("Cannot determine if the machine is an OEM machine.", ex);

				return null;
			}
		}

		public void Upgrade()
		{
			// CombineLocalAppDataFolders runs before Settings.Default.Upgrade, so the older
			// version's user.config sits beside the current one when Upgrade looks for it.
			// Resetting UpdateRequired and saving it makes this happen only once.
			if (Settings.Default.UpdateRequired)
			{
                CombineLocalAppDataFolders(CurrentVersion.ToString());
                Log.Info("UpdateRequired is true");
                Settings.Default.Upgrade();
                Settings.Default.UpdateRequired = false;
                Settings.Default.Save();
            }
			else
			{
				Log.Info("No update required");
			}

		}


		public void CombineLocalAppDataFolders(string currentVersion)
        {
			try
			{
				var dirs = Directory.GetDirectories(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\BrabeZa", "BrabeZa.exe*");
				if (dirs.Count() > 1)
				{
					Log.Info("There are more then 1 local app folder");
					var folderStructure = new Dictionary<string, string>();


					foreach (var folder in dirs)
					{
						foreach (var subDirectory in Directory.GetDirectories(folder))
						{
							var subFolder = new DirectoryInfo(subDirectory);
							// Version names are the dictionary keys, so the same version under two
							// parent folders throws here.
							folderStructure.Add(subFolder.Name, subFolder.FullName);
						}
					}

					// Names that parse as versions are sorted newest first, and names that do not
					// parse map to null and sort last. String order breaks ties.
					var orderedVersionNumbers = folderStructure.Keys
						.OrderByDescending(x => { Version v; return Version.TryParse(x, out v) ? v : null; })
						.ThenByDescending(x => x).ToList();

					// Index 1 needs at least two version subfolders in total, and any failure is
					// caught below and logged at Info level.
					if (orderedVersionNumbers[0] == currentVersion)
					{
						Log.Info("Local app folders are combining");
						// Create new structure
						var dir = Directory.CreateDirectory(folderStructure[orderedVersionNumbers[0]]
							.Replace(orderedVersionNumbers[0], orderedVersionNumbers[1]));

						// The third argument, true, overwrites a user.config that is already in
						// the target folder.
						File.Copy(folderStructure[orderedVersionNumbers[1]] + @"\user.config", dir.FullName + @"\user.config", true);

						// Cutting "\" plus the newest version name from its path gives its parent
						// folder, which is the only matched folder kept.
						foreach (var folder in dirs.Where(x => x != folderStructure[orderedVersionNumbers[0]]
							.Replace(@"\" + orderedVersionNumbers[0], "")))
						{
							Directory.Delete(folder, true);
						}
					}
					Log.Info("Local app folders combining operation has been completed");
				}
			}
			catch (Exception ex)
			{
				Log.Info("There is an error while combining the local app folders " + ex.ToString());
			}
		}
    }
}
