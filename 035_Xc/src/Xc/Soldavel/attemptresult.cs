/*
 * The outcome of one attempt, passed to AttemptEnd. Unknown is 0.
 */
namespace Xc.Soldavel {

public enum AttemptResult {
	Unknown              = 0,
	Connected            = 1,
	UserCancelled        = 2,
	InitialPacketTimeout = 3,
	TotalTimeout         = 4,
	ProviderExited       = 5,
	InternalStateError   = 6,
}

}
