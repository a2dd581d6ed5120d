/*
 * The numbers are zero or negative: MissedKeepAlives 0, LinkQuality -1, Timer -2.
 */
namespace Xc.Soldavel {

public enum LinkSwitchReason {
	MissedKeepAlives = 0,
	LinkQuality      = -1,
	Timer            = -2
}

}
