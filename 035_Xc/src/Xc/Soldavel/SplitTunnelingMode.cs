namespace Xc.Soldavel {

//
// Split tunnelling mode reported with the telemetry events
//
public enum SplitTunnelingMode
{
	Undefined    = 0,
	Disabled     = 1,
	InternetOnly = 2,
	VpnOnly      = 3
}

}
