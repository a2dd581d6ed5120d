/*
 * The reason passed to the Begin calls. User is an alias of Manual, so both are 1.
 */
namespace Xc.Soldavel {

public enum ConnectReason {
	Unknown               = 0,
	Manual                = 1,
	Reconnect             = 2,
	ReconnectNetworkChange= 3,
	AutoBoot              = 4,
	AutoUntrusted         = 5,
	AutoUnsecured         = 6,
	SystemAlwaysOn        = 7,
	User                  = Manual,
}

}
