namespace Xc.Soldavel {

//
// Modes of operation of NetworkLock
//
public enum NetworkLockState
{
	Off = 0,

	/// <summary>
	/// The Failure and Disconnect modes each come in a pair that allows or blocks local traffic.
	/// </summary>
	FailureAllowLocal    = 1,
	FailureBlockLocal    = 2,

	DisconnectAllowLocal = 3,
	DisconnectBlockLocal = 4,
	INITIAL              = 5
}

}
