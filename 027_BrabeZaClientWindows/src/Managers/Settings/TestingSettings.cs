/*
 * A default instance, also exposed as Disabled, allows the device bump and does not crash the
 * installer, while Automation turns the device bump off.
 */
namespace BrabeZa.Client.Windows.Managers.Settings
{
	public class TestingSettings
	{
		public TestingSettings()
		{
			CanShowDeviceBump = true;
			CrashInstaller = false;
		}

		public bool CanShowDeviceBump { get; set; }

		public bool CrashInstaller { get; set; }

		public static readonly TestingSettings Disabled = new TestingSettings();

		public static readonly TestingSettings Automation = new TestingSettings
		{
			CanShowDeviceBump = false
		};
	}
}
