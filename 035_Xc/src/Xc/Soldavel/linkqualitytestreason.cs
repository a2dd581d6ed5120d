/*
 * The trigger of a link-quality test. UserInitiated is 0.
 */
namespace Xc.Soldavel {

public enum LinkQualityTestReason
{
	UserInitiated = 0,
	NewConnection   = 1,
	AppReconnect   = 2,
	NetworkChange   = 3,
	TimerScheduled  = 4,
	NoIncomingTraffic   = 5,
}

}
