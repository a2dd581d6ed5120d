/*
 * The method passed to ConnectionBegin. Serial is 0, the default.
 */
namespace Xc.Soldavel {

public enum ConnectionMethod {
	Serial   = 0,
	Parallel = 1
}

}
