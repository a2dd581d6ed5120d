/*
 * Used by ConnectionEnd and CancelAccdTest. USER, Cancel and UnknownDisconnect alias
 * UserDisconnect, UserCancel and Unknown, so they share 2, 1 and 0.
 */
namespace Xc.Soldavel {

public enum DisconnectReason {
	Unknown          = 0,
	UserCancel       = 1,
	UserDisconnect   = 2,
	Revoked          = 3,
	ConnectionError  = 4,
	ConnRequestDenied= 5,
	SignedOut        = 6,
	NoMoreEndpoints    = 7,
	TrustedNetwork     = 8,
	NetworkChanged     = 9,
	ServerGoodbye      = 10,
	ConfigurationError = 11,
	KapeExpired        = 12,
	OtherError         = 13,
	USER               = UserDisconnect,
	Cancel             = UserCancel,
	UnknownDisconnect  = Unknown,
}

}
