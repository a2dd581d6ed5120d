namespace Xc {

public interface IWebSignInRequest
{
	/// <summary>
	/// Specify the device name for future identification.
	/// Null or empty values are ignored.
	/// </summary>
	/// <param name="device_name">The device name only in UTF-8 character set.</param>
	void SetDeviceName(string device_name);
	/// <summary>
	/// Specify the Operating System name.
	/// Null or empty values are ignored.
	/// </summary>
	/// <param name="os_name">The OS name only in UTF-8 character set.</param>
	void SetOSName(string os_name);
	/// <summary>
	/// Specify the Operating System version.
	/// Null or empty values are ignored.
	/// </summary>
	/// <param name="os_version">The OS version only in UTF-8 character set.</param>
	void SetOSVersion(string os_version);
} // public interface IWebSignInRequest

} // namespace Xc
