/*
 * Unknown is -1 and NoStandbyLinks is -2, so the declaration order does not follow the numbers.
 */
namespace Xc.Soldavel {

public enum LinkSwitchResult {
	Success          = 0,
	NoStandbyLinks   = -2,
	Unknown          = -1
}

}
