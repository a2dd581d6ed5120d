namespace Xc.Soldavel {

public enum NetworkReachabilityState
{
	/// <summary>
	/// Passed to native as a plain cast.
	/// </summary>
	Unknown = 0,
	HasInternet = 1,
	NoInternet = 2,

	// Note: not all platforms might be able to differentiate captive portal
	CaptivePortal = 3,
	UnknownError = 4,
	INITIAL = 5,
}

}
