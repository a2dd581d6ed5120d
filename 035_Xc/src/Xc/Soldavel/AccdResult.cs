/*
 * The outcomes of an Accd test. Manager.StartAccdTestAsync casts the native result into this enum
 * by its number.
 */
namespace Xc.Soldavel {

public enum AccdResult {
	Success            = 0,
	SuccessCacheMiss   = 1,
	DnsTimeout         = 2,
	DnsResolvingFailed = 3,
	ConnectionTimeout  = 4,
	TotalTimeout       = 5,
	HttpStatus         = 6,
	Busy               = 7,
	Cancelled          = 8,
	Unknown            = 9,
}

}
